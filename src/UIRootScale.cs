/*
 * Every frame, including in edit mode, keeps the UIRoot on this object in fixed-size scaling with
 * a height derived from manualWidth by manualHeight. ratio turns that height into a screen-pixel
 * scale, and is 1 while no UIRoot is held.
 */
using UnityEngine;

 [ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {
 
	UIRoot uiRoot_;
 
	public int manualWidth = 640;
	public int manualHeight = 960;
 
	public float ratio
	{
		get
		{
			if( !uiRoot_ )
			{
				return 1.0f;
			}
			return (float)Screen.height / (float)uiRoot_.manualHeight;
		}
	}
	 
	public void Start()
	{
		uiRoot_ = this.GetComponent<UIRoot>();    
	}
 
	public void Update()
	{
		if( !uiRoot_ || manualWidth <= 0 || manualHeight <= 0 )
			return;
     
		int height = manualHeight;
		// w is the screen's height-to-width ratio over the design's. For a 1080x1920 screen and
		// 640x960 it is 1.185, so height becomes 1137.
		float w = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
     
		// 縦画面固定ゲームの場合、iPadの高さを横長に使用
		if( w > 1.0f )
			height = (int)(height * w);
  
  
		if( uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize ) 
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
     
		if( uiRoot_.manualHeight != height )
			uiRoot_.manualHeight = height;
     
		if( uiRoot_.minimumHeight > 1 )
			uiRoot_.minimumHeight = 1;
   
		if( uiRoot_.maximumHeight < int.MaxValue )
			uiRoot_.maximumHeight = int.MaxValue;
	}
}
