/*
 * Reads a text resource of codes line by line and posts them to a web endpoint in pages of up to
 * 50 lines, one form request per page, logging each response or error. Gacha keeps only CSV lines
 * whose first column equals num and sends their second column, while Serial sends each whole line.
 * Both remove spaces, carriage returns and newline sequences from each code and attach the
 * campaign and reward ids chosen for the run. Both yield null between steps, as Unity coroutines
 * do, and poll each request frame by frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CodeCreateWWW : MonoBehaviour
{
    /// <summary>
    /// Selects which code set Gacha uploads: lines must have this value as their first column, and
    /// the ids sent are derived from it.
    /// </summary>
    public int num = 0;

    // Use this for initialization
    void Start()
    {
    }

    IEnumerator Gacha()
    {
        // With num 2, a line must start with the column "2", info_present_campaign_id is 3 and
        // master_reward_id is 15.
        int num = this.num;
        string prefix = num + "";
        int info_present_campaign_id = num + 1;
        int master_reward_id = 13 + num;

        string load = Resources.Load("AAA/yoyaku_ios_gacha").ToString();
        List<string> codes = new List<string>(load.Split('\n'));

        yield return null;

        // Keeps the player running while the window is unfocused, so a long upload is not paused.
        Application.runInBackground = true;
        int count = 0;
        int limit = 50;

        // Page k covers lines k*50 to k*50+49, and indices past the end of the list are skipped.
        for (int k = 0; k < GameValue.CalMaxPageCount(codes.Count, limit); k++)
        {
            string url = "https://codes.example/?scene=app/add_codes";
            WWWForm form = new WWWForm();

            // count is reset for each page and counts only the lines that pass the prefix filter.
            count = 0;
            for (int i = 0; i < limit; i++)
            {
                int index = i + k * limit;
                if (index < codes.Count)
                {
                    string csv = codes[index];
                    string[] parse = csv.Split(',');
                    // The comparison is on exact text, so with prefix "2" a line starting with
                    // "20," is skipped.
                    if (parse[0] != prefix)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }

                    string code = parse[1];

                    // Splitting on '\n' leaves a trailing '\r' on each line of a CRLF file, and
                    // the last Replace removes it. The earlier Replace calls remove the
                    // two-character sequence backslash-n and spaces.
                    code = code.Replace("\n", string.Empty);
                    code = code.Replace("\\n", string.Empty);
                    code = code.Replace(" ", string.Empty);
                    code = code.Replace("\r", string.Empty);

                    // Field names follow the line's position within the page, not its place among
                    // matched lines, so skipped lines leave gaps. For example, index 103 on page 2
                    // is sent as code4.
                    form.AddField("code" + (i + 1), code);
                    form.AddField("info_present_campaign_id", info_present_campaign_id);
                    form.AddField("master_reward_id", master_reward_id);
                }
            }

            // A page with no matching lines sends no request.
            if (count < 1)
            {
                Debug.Log("反映できる件数がありません");
            }
            else
            {
                WWW www = new WWW(url, form);
                // Polls once per frame until the request finishes. The error text then decides
                // which log line is written.
                while (www.isDone == false)
                {
                    yield return null;
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log(www.text);
                }
                else
                {
                    Debug.Log(www.error);
                }
                yield return null;
            }
        }

        Debug.Log("全て完了しました");
    }

    IEnumerator Serial()
    {
        int info_present_campaign_id = 1;
        int master_reward_id = 13;

        string sql = "INSERT INTO `info_present_campaign_code` (`info_present_campaign_id`, `code`, `master_reward_id`, `status`, `create`, `update`) VALUES ({0},'{1}',{2},1,'2016-03-31 00:00:00','2016-03-31 00:00:00')";

        // Unlike Gacha, each whole line is used as a code with no CSV split or filter, and every
        // page is posted.
        string load = Resources.Load("AAA/yoyaku_ios").ToString();
        List<string> codes = new List<string>(load.Split('\n'));

        yield return null;

        Application.runInBackground = true;
        int limit = 50;

        for (int k = 0; k < GameValue.CalMaxPageCount(codes.Count, limit); k++)
        {
            string url = "https://codes.example/?scene=app/add_codes";
            WWWForm form = new WWWForm();

            for (int i = 0; i < limit; i++)
            {
                int index = i + k * limit;
                if (index < codes.Count)
                {
                    string code = codes[index];

                    code = code.Replace("\n", string.Empty);
                    code = code.Replace("\\n", string.Empty);
                    code = code.Replace(" ", string.Empty);
                    code = code.Replace("\r", string.Empty);

                    form.AddField("code" + (i + 1), code);
                    form.AddField("info_present_campaign_id", info_present_campaign_id);
                    form.AddField("master_reward_id", master_reward_id);
                }
            }

            WWW www = new WWW(url, form);
            while (www.isDone == false)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.text);
            }
            else
            {
                Debug.Log(www.error);
            }
            yield return null;
        }

        Debug.Log("全て完了しました");
    }
}
