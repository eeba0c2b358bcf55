/*
 * A stage result that also records the chapter it belongs to and the gold earned. Its JSON string
 * and map forms include these two fields on top of the base ones.
 */
using System;
using System.Text;

public class PlayerStage : PlayerBaseStage
{
    /** 关卡章节编号 **/
    private int chapterId;
    /** 金币 **/
    private int gold;

    public PlayerStage()
    {

    }

    public int ChapterId
    {
        get { return chapterId; }
        set { chapterId = value; }
    }

    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    /// <summary>
    /// Because this hides rather than overrides the base method, a call through a PlayerBaseStage
    /// reference gets the base output without chapterId and gold. Key order is stageId, chapterId,
    /// star, score, gold, count.
    /// </summary>
    public new String ToJsonString()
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
        sb.Append("chapterId");
        sb.Append('\"');
        sb.Append(":");
        sb.Append(this.ChapterId);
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
        sb.Append("gold");
        sb.Append('\"');
        sb.Append(":");
        sb.Append(this.Gold);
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
    /// Starts from the base map's four keys and adds two, giving six; the same hiding rule as
    /// ToJsonString applies.
    /// </summary>
    public new Map<String, int> ToJsonMap()
    {
        Map<String, int> map = base.ToJsonMap();
        map.Put("chapterId", ChapterId);
        map.Put("gold", Gold);
        return map;
    }
}
