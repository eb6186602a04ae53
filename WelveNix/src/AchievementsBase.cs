/*
 * Defines achievement metadata records and the response type that carries a list of them. Each
 * constructor calls Reset, which first runs the base Reset and then sets every field to a default.
 * A newly built response therefore always holds an empty list and never null.
 */
using System.Collections.Generic;

namespace WelveNix {
  public class AchievementMeta : BaseMeta {
    int _sort;
    bool _game_stat;
    string _level;
    string _data;
    bool _global;
    int _points;
    string _key;
    string _game_id;
    string _type;
    bool _leaderboard;

    public int sort { get { return _sort; } set { _sort = value; } }
    public bool game_stat { get { return _game_stat; } set { _game_stat = value; } }
    public string level { get { return _level; } set { _level = value; } }
    public string data { get { return _data; } set { _data = value; } }
    public bool global { get { return _global; } set { _global = value; } }
    public int points { get { return _points; } set { _points = value; } }
    public string key { get { return _key; } set { _key= value; } }
    public string game_id { get { return _game_id; } set { _game_id = value; } }
    public string type { get { return _type; } set { _type = value; } }
    public bool leaderboard { get { return _leaderboard; } set { _leaderboard = value; } }
    /// <summary>
    /// Reset runs after the base constructor, so these defaults replace any values that constructor
    /// left in the fields this class declares.
    /// </summary>
    public AchievementMeta(): base() 
    {
      Reset();
    }
    /// <summary>
    /// Defaults: numbers start at 0, strings at empty, and all three flags (game_stat, global,
    /// leaderboard) start true, so a record that never sets them counts as enabled.
    /// </summary>
    public override void Reset(){
      base.Reset();
      this.sort = 0;
      this.game_stat = true;
      this.level = "";
      this.data = "";
      this.global = true;
      this.points = 0;
      this.key = "";
      this.game_id = "";
      this.type = "";
      this.leaderboard = true;
    }
  }

  public class AchievementMetaResponse : BaseResponse {
    List<AchievementMeta> _data;
    public List<AchievementMeta> data { get { return _data; } set { _data = value; } }
    public AchievementMetaResponse() : base()
    {
      Reset();
    }
    /// <summary>
    /// Reset assigns a new empty list instead of clearing the old one, so other code that still
    /// holds the previous list keeps its items.
    /// </summary>
    public override void Reset(){
      base.Reset();
      this.data = new List<AchievementMeta>();
    }
  }

}
