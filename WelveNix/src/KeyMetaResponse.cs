/*
 * Holds a list of KeyMeta records and resets it to a new empty list on construction and on every
 * Reset.
 */
using System.Collections.Generic;

namespace WelveNix {
  public class KeyMetaResponse : BaseResponse {
    List<KeyMeta> _data;
    public List<KeyMeta> data { get { return _data; } set { _data = value; } }
    public KeyMetaResponse() : base() 
    {
      Reset();
    }
    public override void Reset(){
      base.Reset();
      this.data = new List<KeyMeta>();
    }
  }

}
