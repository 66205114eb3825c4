/*
 * Holds animation master records, each carrying a nested JSON document in its json field. That
 * document is parsed once into actionObject, and three cached views are built from it: the
 * "actions" list as AnimEvent objects, the "references" dictionary as named AnimEvent objects, and
 * the document's top-level list as MasterAnimationEventModel rows. AnimEvent wraps one action and
 * works out its timing. That timing adds its own start_time, the start time of an optional
 * reference event (recursively), and a delay scaled by objectIndex. Clone copies an event's JSON
 * into a fresh instance linked to a new reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterAnimationModel : CommonModel
{
	public class AnimEvent
	{
		/// <summary>
		/// The reference is the parent event whose startTime is added to this event's start time.
		/// </summary>
		JsonObject		json;
		MasterAnimationModel.AnimEvent	reference;

		/// <summary>
		/// -1 means no index, so delay_time is used unscaled. Callers set an index to stagger
		/// copies of the same event.
		/// </summary>
		public int		objectIndex = -1;

		/// <summary>
		/// This caches the result of castColor. Once flgColor is set, the color string is not
		/// parsed again.
		/// </summary>
		Color			tempColor	=	Color.white;
		bool			flgColor;

		public AnimEvent( object data )						{	json		=	new JsonObject( data );	}
		public AnimEvent( object data, AnimEvent reference ){	json		=	new JsonObject( data );	this.reference = reference;	}

		public List<object>	references	{	get{ return json.GetList( "references" ); }		}
		public int 			id			{	get{ return	json.GetInt( "id" );			}	}
		public int 			index		{	get{ return	json.GetInt( "index" );			}	}
		public int 			fps			{	get{ return	json.GetInt( "fps" );			}	}
		public int 			count		{	get{ return	json.GetInt( "count" );			}	}
		public string 		action		{	get{ return json.GetString( "action" );		}	}
		public string 		target		{	get{ return json.GetString( "target" );		}	}
		public string		type		{	get{ return json.GetString( "type" );		}	}
		/// <summary>
		/// Example: start_time 0.5, a reference starting at 1.0, and delay_time 0.2 with
		/// objectIndex 3 give 0.5 + 1.0 + 0.6 = 2.1.
		/// </summary>
		public float		startTime	{	get{ return	json.GetFloat( "start_time" ) + referenceStartTime + delayTime;	} }	// start_time +参照元のスタートタイム + _delayTimeを加算
		/// <summary>
		/// This parses as: index &lt; 0 gives the raw delay, otherwise delay * index if that is
		/// greater than -1, else 0. For example, delay 0.25 at index 2 gives 0.5, and delay -0.5 at
		/// index 3 gives -1.5, which becomes 0.
		/// </summary>
		public float		delayTime	{	get{ return objectIndex < 0 ? json.GetFloat( "delay_time" ) : json.GetFloat( "delay_time" ) * objectIndex > -1 ? json.GetFloat( "delay_time" ) * objectIndex : 0 ; } }	// delay_time
		public float		waitTime	{	get{ return	json.GetFloat( "wait_time" );	}		}
		public float		value		{	get{ return	json.GetFloat( "value" );		}		}
		/// <summary>
		/// Absent keys fall back to defaults: x and y become 0, and scale becomes 3.
		/// </summary>
		public float		x			{	get{ return	json.CheckKey( "x" ) ? json.GetFloat( "x" ) : 0f;		}	}
		public float		y			{	get{ return	json.CheckKey( "y" ) ? json.GetFloat( "y" ) : 0f;		}	}
		public float		scale		{	get{ return	json.CheckKey( "scale" ) ? json.GetFloat( "scale" ) : 3f;		}	}
		public bool			isReference	{	get	{return (reference != null);	}	}	// 参照アニメフラグ

		/// <summary>
		/// スタートタイム
		/// </summary>
		/// <value>The start wait.</value>
		public WaitForSeconds startWait { get { return startTime > 0 ? new WaitForSeconds( startTime ) : null; } }

		/// <summary>
		/// 待ち時間
		/// </summary>
		/// <value>The wait.</value>
		public WaitForSeconds wait { get { return waitTime > 0 ? new WaitForSeconds( waitTime ) : null; } }

		/// <summary>
		/// 変更色
		/// </summary>
		/// <value>The color.</value>
		public Color color { get { return castColor( json.GetString( "color" ) ); } }

		/// <summary>
		/// 参照元からスタートタイム経由する
		/// </summary>
		/// <value>The reference start time.</value>
		float	referenceStartTime { get { return reference != null ? reference.startTime : 0; } }	//　参照元が存在しているならば、参照元のスタートタイムも加算

		/// <summary>
		/// EffectAtlas key
		/// </summary>
		/// <value>The effect key.</value>
		string	effectKey
		{
			// The atlas key is built from this event's id, not from its index.
			get{ return	"effect_" + id; }
		}

		/// <summary>
		/// EffectAtlas
		/// </summary>
		/// <value>The UI atlas.</value>
		public UIAtlas uiAtlas
		{
			get{
				GameObject	obj	=	null;
				// Any exception from CreateAtlas is swallowed and null is returned, so callers
				// must handle a null atlas.
				try{								obj = GameCore.instance.CreateAtlas( effectKey, false ); }
				catch							{	return	null;		}
				return		obj != null ? obj.GetComponent<UIAtlas>() : null;
			}
		}

		/// <summary>
		/// 内容を複製する
		/// </summary>
		/// <param name="reference">Reference.</param>
		public AnimEvent Clone( AnimEvent reference = null )
		{
			// The copy starts with fresh fields, so objectIndex is -1 and the color cache is
			// empty; only the JSON and the new reference carry over.
			return new AnimEvent( json.GetJson(), reference );
		}

		/// <summary>
		/// カンマ区切りの配列をカラーとして返す
		/// </summary>
		/// <returns>The value.</returns>
		Color castColor( string data )
		{
			// After the first non-empty parse, later calls return the cached color whatever string
			// is passed.
			if( flgColor ) return tempColor;

			// An empty string returns white without setting the flag, so it is checked again on
			// the next call.
			if( data == string.Empty ) return Color.white;
			flgColor	=	true;
			var csv	=	data.Split(',');
			if( csv == null ) return Color.white;
			if( csv.Length < 1 ) return	Color.white;
			// Components are 0 to 255 values scaled to 0 to 1, and missing ones default to 1. For
			// example, "255,128,0" gives (1, about 0.502, 0, 1).
			var r	=	csv.Length > 0 ? float.Parse(csv[0]) / 255f : 1f;
			var g	=	csv.Length > 1 ? float.Parse(csv[1]) / 255f : 1f;
			var b	=	csv.Length > 2 ? float.Parse(csv[2]) / 255f : 1f;
			var a	=	csv.Length > 3 ? float.Parse(csv[3]) / 255f : 1f;
			tempColor	= new Color( r, g, b, a );
			return	tempColor;
		}
	}
	//--------------------------------------------------------

	// コンストラクタ
	public MasterAnimationModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<MasterAnimationModel>	list		=	new List<MasterAnimationModel>();

	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static MasterAnimationModel Find( System.Predicate<MasterAnimationModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<MasterAnimationModel> FindAll( System.Predicate<MasterAnimationModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		list		=	new List<MasterAnimationModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new MasterAnimationModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// モード
	/// </summary>
	/// <value></value>
	public int mode
	{
		get{ return	this.jsonObject.GetInt( "mode" ); }
	}

	/// <summary>
	/// アクション定義のJSON文字列
	/// </summary>
	/// <value>The json.</value>
	public string json
	{
		// This string is itself a JSON document; actionObject parses it on first use.
		get{	return	this.jsonObject.GetString( "json" );	}
	}

	/// <summary>
	/// アクションの配列
	/// </summary>
	List<MasterAnimationModel.AnimEvent> animEvents_;
	public List<MasterAnimationModel.AnimEvent> animActions
	{
		get{
			// Built once per instance from the "actions" array, with no reference attached, and
			// later reads return the same list and objects.
			if( animEvents_ == null )
			{
				var	ret	=	new List<MasterAnimationModel.AnimEvent>();
				var list	=	actionObject.GetList( "actions" );
				foreach( var o in list )
				{
					var	l	=	new MasterAnimationModel.AnimEvent( o );
					ret.Add( l );
				}
				animEvents_		=	ret;
			}
			return animEvents_;
		}
	}	// アクションの配列

	/// <summary>
	/// 参照アクションの一覧
	/// </summary>
	Dictionary<string, MasterAnimationModel.AnimEvent> animReferences_;
	public Dictionary<string, MasterAnimationModel.AnimEvent> animReferences
	{
		get{
			if( animReferences_ == null )
			{
				// The keys come from one JSON object, so each name reaches Add only once.
				var obj		= actionObject.GetDictionary( "references" );
				animReferences_	=	new Dictionary<string, MasterAnimationModel.AnimEvent>();
				foreach( var d in obj )
				{
					var	l	=	new MasterAnimationModel.AnimEvent( d.Value );
					animReferences_.Add( d.Key, l );
				}
			}
			return animReferences_;
		}
	}	// 参照アクションの一覧
		
	List<MasterAnimationEventModel>	masterAnimationEvent_;
	public List<MasterAnimationEventModel>	masterAnimationEvent
	{
		get{
			if( masterAnimationEvent_ == null )
			{
				this.masterAnimationEvent_		=	new List<MasterAnimationEventModel>();
				// This reads the top-level list of the same parsed document, unlike animActions,
				// which reads its "actions" key.
				var jsonData	=	actionObject.GetList();
				for( int i = 0; i < jsonData.Count; ++i )
				{
					var model = new MasterAnimationEventModel( jsonData[i] );
					this.masterAnimationEvent_.Add( model );
				}
			}
			return	masterAnimationEvent_;
		}
	}	// モデルの配列

	/// <summary>
	/// アクション定義のJsonObject
	/// </summary>
	JsonObject	_actionObject;
	public JsonObject actionObject
	{
		get{
			// The nested JSON is parsed once here and shared by all three cached views above.
			if( _actionObject == null ) {
				_actionObject = new JsonObject( json );
			}
			return _actionObject;
		}
	}	// JsonObject Action

	#endregion parameter
	// ---------------------------------------------------
}
