/*
 * Defines statistic metadata records and a response type that carries a list of them. Each
 * constructor calls Reset, which runs the base Reset first and then sets this class's own
 * defaults. A newly built response therefore holds an empty list instead of null.
 */
using System.Collections.Generic;

namespace WelveNix {
  public class StatisticMeta : BaseMeta {
    int _sort;
    int _store_count;
    string _data;
    string _key;
    string _game_id;
    string _type;
    string _order;

    public int sort { get { return _sort; } set { _sort = value; } }
    public int store_count { get { return _store_count; } set { _store_count = value; } }
    public string data { get { return _data; } set { _data = value; } }
    public string key { get { return _key; } set { _key= value; } }
    public string game_id { get { return _game_id; } set { _game_id = value; } }
    public string type { get { return _type; } set { _type = value; } }
    public string order { get { return _order; } set { _order = value; } }
    public StatisticMeta(): base() 
    {
      Reset();
    }
    /// <summary>
    /// Defaults: sort and store_count start at 0, and data, key, game_id, type and order start as
    /// empty strings.
    /// </summary>
    public override void Reset(){
      base.Reset();
      this.sort = 0;
      this.store_count = 0;
      this.data = "";
      this.key = "";
      this.game_id = "";
      this.type = "";
      this.order = "";
    }
  }

  public class StatisticMetaResponse : BaseResponse {
    List<StatisticMeta> _data;
    public List<StatisticMeta> data { get { return _data; } set { _data = value; } }
    public StatisticMetaResponse() : base() 
    {
      Reset();
    }
    /// <summary>
    /// Assigns a new empty list instead of clearing the current one, so earlier references to the
    /// old list are unaffected.
    /// </summary>
    public override void Reset(){
      base.Reset();
      this.data = new List<StatisticMeta>();
    }
  }

}
