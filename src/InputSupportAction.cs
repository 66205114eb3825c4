/*
 * Cleans the text of the UIInput on the same object. It removes line feeds and full-width and
 * ASCII spaces, then cuts the result to maxLength characters. When isNgWord is set, it masks each
 * listed word with asterisks. The cleaned text is written back into the input and also stored in
 * GameValue.tempString.
 */
using UnityEngine;
using System.Linq;

public class InputSupportAction : MonoBehaviour {

	public int maxLength = 11;
	public bool isNgWord = true;

	private UIInput uiInput{
		get{ return gameObject.GetComponent<UIInput>(); }
	}

	/// <summary>
	/// Parsed from ngJson on first use and then kept for the object's lifetime.
	/// </summary>
	JsonObject _ng = null;
	JsonObject ng{
		get{
			if( _ng == null ){
				_ng = new JsonObject( ngJson );
			}
			return _ng;
		}
	}

	/// <summary>
	/// JSON holding a version number and a "word" array of blocked terms.
	/// </summary>
	string ngJson = "{\"ver\":1,\"word\":[\"GM\",\"ＧＭ\",\"ＧM\",\"GＭ\",\"ゲームマスター\",\"ｹﾞｰﾑﾏｽﾀｰ\",\"管理人\",\"＠\",\"@\",\".jp\",\".ｊｐ\",\".com\",\".ＣＯＭ\",\"http\",\"ＨＴＴＰ\",\"ezweb\",\"ｅｚｗｅｂ\",\"softbank\",\"ｓｏｆｒｂａｎｋ\",\"docomo\",\"ｄｏｃｏｍｏ\",\"co.jp\",\"ne.jp\",\"出会い\",\"エッチ\",\"ｴｯﾁ\",\"えっち\",\"陰毛\",\"いんもう\",\"まんこ\",\"マンコ\",\"ﾏﾝｺ\",\"ま○こ\",\"マ○コ\",\"マソコ\",\"ﾏｿｺ\",\"おめこ\",\"オメコ\",\"ｵﾒｺ\",\"ヴァギナ\",\"ｳﾞｧｷﾞﾅ\",\"ちんこ\",\"ﾁﾝｺ\",\"チンコ\",\"ちんk\",\"チンk\",\"ちんちん\",\"チンチン\",\"ﾁﾝﾁﾝ\",\"ちんぽ\",\"ﾁﾝﾎﾟ\",\"チンポ\",\"ペニス\",\"ﾍﾟﾆｽ\",\"きんたま\",\"キンタマ\",\"ｷﾝﾀﾏ\",\"肉棒\",\"勃起\",\"ボッキ\",\"ﾎﾞｯｷ\",\"精子\",\"射精\",\"ザーメン\",\"ｻﾞｰﾒﾝ\",\"ざーめん\",\"セックス\",\"ｾｯｸｽ\",\"体位\",\"淫乱\",\"あなる\",\"アナル\",\"ｱﾅﾙ\",\"おっぱい\",\"ｵｯﾊﾟｲ\",\"何カップ\",\"手ブラ\",\"てぶら\",\"オナニ\",\"ｵﾅﾆ\",\"ベーション\",\"ﾍﾞｰｼｮﾝ\",\"しこしこ\",\"ｼｺｼｺ\",\"シコシコ\",\"脱げ\",\"ぬげ\",\"喘いで\",\"あえいで\",\"クンニ\",\"くんに\",\"ｸﾝﾆ\",\"パイズリ\",\"ﾊﾟｲｽﾞﾘ\",\"ぱいずり\",\"風俗\",\"ふうぞく\",\"デリヘル\",\"ﾃﾞﾘﾍﾙ\",\"そーぷ\",\"ｿｰﾌﾟ\",\"姦\",\"包茎\",\"ほうけい\",\"童貞\",\"処女\",\"性器\",\"乱交\",\"やりまん\",\"ばいぶ\",\"バイブ\",\"中出し\",\"スカトロ\",\"うんこ\",\"ｳﾝｺ\",\"うんち\",\"ウンコ\",\"パコパコ\",\"馬鹿\",\"バカ\",\"ﾊﾞｶ\",\"fuck\",\"FUCK\",\"ＦＵＣＫ\",\"不細工\",\"baka\",\"BAKA\",\"きちがい\",\"気違い\",\"ビッチ\",\"死ね\",\"死す\",\"自殺\",\"殺す\",\"殺してやる\",\"死んで\",\"ﾀﾋ\",\"殺せ\",\"ころせ\",\"ばばあ\",\"ばばぁ\",\"ババア\",\"BBA\",\"大麻\",\"麻薬\",\"レイプ\",\"ﾚｲﾌﾟ\",\"犯し\",\"090-\",\"080-\",\"070-\",\"060-\",\"050-\",\"040-\",\"030-\",\"020-\",\"010-\",\"整形\",\"創価\",\"ラブホ\",\"ﾗﾌﾞﾎ\",\"らぶほ\",\"おなに\",\"割り切り\",\"hotmail\",\"live.jp\",\"msn\",\"金玉\",\"肉便器\",\"SM\",\"ＳＭ\",\"援交\",\"援助交際\",\"拉致\",\"左翼\",\"右翼\",\"オウム真理教\",\"地下鉄サリン事件\"]}";

	//入力された文字をチェックし、削除するため
	public void UpdateText(){
		//最初に改行文字などを排除
		uiInput.value = uiInput.value.Replace("\n", string.Empty);
		uiInput.value = uiInput.value.Replace("\u3000", string.Empty);
		uiInput.value = uiInput.value.Replace(" ", string.Empty);
		
		//文字列が長い場合は削除
		if( uiInput.value.Length > maxLength ){
			// Stripping runs first, so removed spaces do not count toward maxLength: "ab cd" with
			// maxLength 3 becomes "abcd", then "abc". A negative maxLength makes Substring throw.
			uiInput.value = uiInput.value.Substring( 0 , maxLength );
		}
		
		string val = uiInput.value;
		
		if( isNgWord ){
			foreach( string word in ng.GetListToString("word") ){
				// Contains and Replace compare ordinally and case-sensitively, so each spelling or
				// width variant needs its own entry. A three-character match becomes "***".
				// Masking runs after truncation, so a word cut off by the length limit is not
				// found.
				if( val.Contains( word ) ){
					//置換すべき文字数に応じて
					string template = string.Empty;
					for( int i = 0; i < word.Length; i++ ){
						template += "*";
					}
					val = val.Replace( word, template );
				}
			}
		}
		
		// Every call overwrites GameValue.tempString with the cleaned text, even when nothing
		// changed.
		GameValue.tempString = val;
		uiInput.value = val;
	}
}
