/*
 * Item categories that name five element colours, numbered 4 through 8.
 */
namespace GameEnum
{
	// 装備カテゴリ（MasterItemModel.category、4〜8 が装備枠 1〜5）
	public enum Item
	{
		ELM_RED = 4,
		ELM_BLUE = 5,
		ELM_YELLOW = 6,
		ELM_GREEN = 7,
		ELM_BLACK = 8,
	}
}
