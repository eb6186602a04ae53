/*
 * Defines user profile models at several levels of detail. The full Profile includes password,
 * address, birth date and IP. ProfilePublic holds only the shareable fields, and ProfileLocal
 * keeps a username, authhash and uuid. ProfileSet pairs a Profile with a success flag, and the
 * response wraps one Profile. LocalConfig tracks the current profile's username and uuid. Each
 * type's constructor calls Reset to set its defaults.
 */
using System;

namespace WelveNix {
  public class ProfileSet {
    public Profile profile;
    /// <summary>
    /// Starts false, and Reset sets it back to false along with a new empty Profile.
    /// </summary>
    public bool successfulSet = false;

    public ProfileSet ()
    {
      Reset();
    }
    public virtual void Reset(){
      profile = new Profile();
      successfulSet = false;
    }
  }

  public class Profile : BaseEntity {
    string _username;
    string _city;
    string _first_name;
    string _last_name;
    string _zip;
    string _twittername;
    DateTime _dob;
    string _address1;
    string _address2;
    string _ip;
    string _gender;
    string _state_province;
    string _country;
    string _password;
    string _email;

    public string username { get { return _username; } set { _username = value; } }
    public string city { get { return _city; } set { _city = value; } }
    public string first_name { get { return _first_name; } set { _first_name = value; } }
    public string last_name { get { return _last_name; } set { _last_name = value; } }
    public string zip { get { return _zip; } set { _zip = value; } }
    public string twittername { get { return _twittername; } set { _twittername = value; } }
    public DateTime dob { get { return _dob; } set { _dob = value; } }
    public string address1 { get { return _address1; } set { _address1 = value; } }
    public string address2 { get { return _address2; } set { _address2 = value; } }
    public string ip { get { return _ip; } set { _ip = value; } }
    public string gender { get { return _gender; } set { _gender = value; } }
    public string state_province { get { return _state_province; } set { _state_province = value; } }
    public string country { get { return _country; } set { _country = value; } }
    public string password { get { return _password; } set { _password = value; } }
    public string email { get { return _email; } set { _email = value; } }

    public Profile() 
    {
      Reset();
    }
    /// <summary>
    /// Replaces password with the result of CryptoUtil.CalculateBase64SHA1TrimASCII applied to the
    /// current value. A second call would process that result again, so call it once per plaintext.
    /// </summary>
    public void HashPasswordSHA1OneWay()
    {
      this.password = CryptoUtil.CalculateBase64SHA1TrimASCII(this.password);
    }
    /// <summary>
    /// Applies the base reset and also clears the inherited uuid. The defaults are gender "m",
    /// country "US", and dob set to the current local time, so two resets give different dob
    /// values.
    /// </summary>
    public override void Reset(){
      base.Reset();
      this.username = "";
      this.last_name = "";
      this.address1 = "";
      this.address2 = "";
      this.password = "";
      this.state_province = "";
      this.city = "";
      this.first_name = "";
      this.uuid = "";
      this.zip = "";
      this.dob = DateTime.Now;
      this.gender = "m";
      this.twittername = "";
      this.ip = "";
      this.country = "US";
      this.email = "";
    }
  }

  public class ProfileResponse : BaseResponse {
    Profile _data;
    public Profile data { get { return _data; } set { _data = value; } }
    public ProfileResponse() : base() 
    {
      Reset();
    }
    /// <summary>
    /// The response always holds a freshly reset Profile rather than null.
    /// </summary>
    public override void Reset(){
      base.Reset();
      this.data = new Profile();
    }
  }

  public class ProfilePublic {
    string _uuid;
    string _username;
    string _city;
    string _first_name;
    string _last_name;
    string _zip;
    string _twittername;
    string _gender;
    string _state_province;
    string _country;

    public ProfilePublic ()
    {
      Reset();
    }

    public string uuid { get { return _uuid; } set { _uuid = value; } }
    public string username { get { return _username; } set { _username = value; } }
    public string city { get { return _city; } set { _city = value; } }
    public string first_name { get { return _first_name; } set { _first_name = value; } }
    public string last_name { get { return _last_name; } set { _last_name = value; } }
    public string zip { get { return _zip; } set { _zip = value; } }
    public string twittername { get { return _twittername; } set { _twittername = value; } }
    public string gender { get { return _gender; } set { _gender = value; } }
    public string state_province { get { return _state_province; } set { _state_province = value; } }
    public string country { get { return _country; } set { _country = value; } }
    /// <summary>
    /// Uses the same "m" and "US" defaults as Profile, so a public view built from a reset Profile
    /// agrees on those fields. There is no birth date, password, address or IP here.
    /// </summary>
    public virtual void Reset(){
      this.uuid = "";
      this.username = "";
      this.last_name = "";
      this.state_province = "";
      this.city = "";
      this.first_name = "";
      this.uuid = "";
      this.zip = "";
      this.gender = "m";
      this.twittername = "";
      this.country = "US";
    }
  }

  public class ProfileLocal {
    string _username;
    string _authhash;
    string _uuid;
    public ProfileLocal ()
    {
      Reset();
    }
    public string username { get { return _username; } set { _username = value; } }
    public string authhash { get { return _authhash; } set { _authhash = value; } }
    public string uuid { get { return _uuid; } set { _uuid = value; } }
    /// <summary>
    /// All three fields go back to empty strings, so an empty authhash marks a profile that has no
    /// stored credential.
    /// </summary>
    public void Reset(){
      uuid=                    "";
      username=                "";
      authhash=                "";
    }
  }

  public class LocalConfig {
    string _profileCurrentUsername;
    string _profileCurrentUuid;
    public LocalConfig ()
    {
      Reset();
    }
    public string profileCurrentUsername { get { return _profileCurrentUsername; } set { _profileCurrentUsername = value; } }
    public string profileCurrentUuid { get { return _profileCurrentUuid; } set { _profileCurrentUuid = value; } }
    /// <summary>
    /// Each call creates a new random GUID for profileCurrentUuid. Calling Reset twice therefore
    /// never returns the same uuid, and the username goes back to "default".
    /// </summary>
    public void Reset(){
      profileCurrentUsername=  "default";
      profileCurrentUuid=      System.Guid.NewGuid().ToString();
    }
  }

}
