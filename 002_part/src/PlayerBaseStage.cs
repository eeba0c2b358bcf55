/*
 * Holds one stage result (stage id, score, star count and a count) and writes it out either as a
 * hand-built JSON string or as a Map with the same keys. PlayerStage hides both with versions that
 * add its own fields.
 */
using System;
using System.Text;

public class PlayerBaseStage
{
    /** 关卡id **/
    private int stageId;
    /** 分数 **/
    private int score;
    /** 星级 **/
    private int star;
    /** 计数 **/
    private int count;

    public PlayerBaseStage()
    {

    }

    public int StageId
    {
        get { return stageId; }
        set { stageId = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    public int Star
    {
        get { return star; }
        set { star = value; }
    }

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    /// <summary>
    /// Keys come out in the order stageId, star, score, count; for StageId 3, Star 2, Score 1500,
    /// Count 4 the result is {"stageId":3,"star":2,"score":1500,"count":4}.
    /// </summary>
    public String ToJsonString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{");
        sb.Append('\"');
        sb.Append("stageId");
        sb.Append('\"');
        sb.Append(":");
        sb.Append(this.StageId);
        sb.Append(",");
        sb.Append('\"');
        sb.Append("star");
        sb.Append('\"');
        sb.Append(":");
        sb.Append(this.Star);
        sb.Append(",");
        sb.Append('\"');
        sb.Append("score");
        sb.Append('\"');
        sb.Append(":");
        sb.Append(this.Score);
        sb.Append(",");
        sb.Append('\"');
        sb.Append("count");
        sb.Append('\"');
        sb.Append(":");
        sb.Append(this.Count);
        sb.Append("}");
        return sb.ToString();
    }

    /// <summary>
    /// Puts the same four keys as the string form; PlayerStage.ToJsonMap starts from this map.
    /// </summary>
    public Map<String, int> ToJsonMap()
    {
        Map<String, int> map = new Map<String, int>();
        map.Put("stageId", StageId);
        map.Put("star", Star);
        map.Put("score", Score);
        map.Put("count", Count);
        return map;
    }
}
