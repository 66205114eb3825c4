/*
 * Turns the first touch into a per-frame state that other scripts read through the is* properties.
 * Update acts on the current state: a Began touch moves WAIT to PRESS and records position and
 * time, a Moved or Stationary touch moves PRESS to LEAVE, and in LEAVE each frame checks for a
 * flick and then for Ended. Flick and RELEASE states fall back to WAIT on the next Update.
 */
using UnityEngine;

public class ClickManager : MonoBehaviour
{
    float pressTimestamp;
    Vector2 pressPos = new Vector2(0, 0);
    /// <summary>
    /// Starts at WAIT (-1), stored as an int and compared against cast State values.
    /// </summary>
    int state = -1;

    Vector2 nowPosition
    {
        get
        {
            // With no touch this reads (0,0), the bottom-left corner, which flickAction and
            // isHeightArea then use as the current position.
            if (Input.touchCount == 0) return new Vector2(0, 0);
            return Input.GetTouch(0).position;
        }
    }

    /// <summary>
    /// flickAction runs before releaseAction, so a touch that ends in the same frame as a flick
    /// leaves RELEASE rather than the flick.
    /// </summary>
    void Update()
    {
        // ▼
        if (isWait) { pressAction(); }
        // ▼→
        else if (isPress) { leaveAction(); }
        // →▼
        else if (isFlickForRight) { resetAction(); }
        // ▼←
        else if (isFlickForLeft) { resetAction(); }
        // ▼▲
        else if (isLeave) { flickAction(); releaseAction(); }
        // ▲
        else if (isRelease) { resetAction(); }
    }

    void pressAction()
    {
        bool input = false;
        input = Input.touchCount > 0 ? Input.GetTouch(0).phase == TouchPhase.Began : false;
        if (!input) return;
        state = (int)State.PRESS;
        pressPos = nowPosition;
        pressTimestamp = Time.realtimeSinceStartup;
    }

    void leaveAction()
    {
        bool input = false;
        input = Input.touchCount > 0 ? Input.GetTouch(0).phase == TouchPhase.Moved
            || Input.GetTouch(0).phase == TouchPhase.Stationary : false;
        if (input) state = (int)State.LEAVE;
    }
    
    void flickAction()
    {
        float distance = Mathf.Abs(pressPos.x - nowPosition.x); // 移動距離
        float rate = distance / Screen.width; // 画面辺の何%移動したか
        // On a 1080-pixel-wide screen a 300-pixel move gives 0.28 and passes; 200 pixels gives
        // 0.19 and fails.
        bool isFlickRange = rate >= 0.2f; // フリック判定
        bool isFlickTime = Time.realtimeSinceStartup - pressTimestamp < 1f; // タップからリリースまでの時間が1秒未満
        if (isFlickRange && isFlickTime)
        {
            // Press minus current, so a finger moving right gives a negative x and
            // FLICK_FOR_RIGHT.
            float x = pressPos.x - nowPosition.x; // タップからリリースまでの移動距離
            if (x < 0) state = (int)State.FLICK_FOR_RIGHT;
            if (x > 0) state = (int)State.FLICK_FOR_LEFT;
        }
    }

    void releaseAction()
    {
        bool input = false;
        input = Input.touchCount > 0 ? Input.GetTouch(0).phase == TouchPhase.Ended : false;
        if (input)
        {
            pressPos = new Vector2(0, 0);
            pressTimestamp = 0;
            state = (int)State.RELEASE;
        }
    }

    void resetAction()
    {
        pressPos = new Vector2(0, 0);
        pressTimestamp = 0;
        state = (int)State.WAIT;
    }

    /// <summary>
    /// Unity measures touch y up from the bottom; with rate 0.8 on a 1920-pixel screen, a touch at
    /// y 300 (0.16) fails the normal test but passes the reversed one, which asks for the bottom
    /// 20%.
    /// </summary>
    public bool isHeightArea(float rate, bool isReverse = false)
    {
        float nowPositionY = nowPosition.y;
        float nowRate2 = nowPositionY / Screen.height;
        if (isReverse) return 1 - rate >= nowRate2; // 高い位置ほど値が小さくなる仕様
        return nowRate2 >= rate;
    }

    public bool isWait { get { return state == (int)State.WAIT; } }
    public bool isPress { get { return state == (int)State.PRESS; } }
    public bool isFlickForRight { get { return state == (int)State.FLICK_FOR_RIGHT; } }
    public bool isFlickForLeft { get { return state == (int)State.FLICK_FOR_LEFT; } }
    public bool isLeave { get { return state == (int)State.LEAVE; } }
    public bool isRelease { get { return state == (int)State.RELEASE; } }

    enum State
    {
        WAIT = -1,          // 何もしていない
        PRESS = 1,          // 押し始めた瞬間
        FLICK_FOR_RIGHT,    // →フリック
        FLICK_FOR_LEFT,     // ←フリック
        LEAVE,              // 指を押したままな状態
        RELEASE,            // 指を離した瞬間
    }
}
