/// <summary>
/// Fixed data of the tutorial.
/// </summary>
public class GameTutorial
{
	// チュートリアルの助っ人（アンナ）。battle/helpers の返信と同じ形。
	public const string annachan = "{\"user_unit_temp\":[{\"id\":1,\"name\":\"アンナ\",\"lv\":10,\"master_unit_id\":1,\"master_personality_id\":1,\"now_job_id\":1,\"base_job_id\":1,\"now_job_lv\":1,\"base_job_lv\":1}]}";
}
