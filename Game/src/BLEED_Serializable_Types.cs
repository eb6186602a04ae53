/*
 * Serializable float-field copies of a rectangle, a Vector3 and a Quaternion. The vector and
 * quaternion types rebuild their Unity struct on demand, while RectObject only stores its four
 * values.
 */
using UnityEngine;


[System.Serializable]
public class RectObject
{
	public float x, y, w, h;
	public RectObject( float _x, float _y, float _w, float _h)
	{
		x = _x;
		y = _y;
		w = _w;
		h = _h;
	}
}

[System.Serializable]
public class Vector3Object
{
	public float x, y, z;
	public Vector3Object( Vector3 v3)
	{
		x = v3.x;
		y = v3.y;
		z = v3.z;
	}
	public virtual Vector3 AsVector3()
	{
		return new Vector3(x, y, z);
	}
}

[System.Serializable]
public class QuaternionObject
{
	public float x, y, z, w;
	public QuaternionObject( Quaternion q)
	{
		x = q.x;
		y = q.y;
		z = q.z;
		w = q.w;
	}
	public virtual Quaternion AsQuaternion()
	{
		return new Quaternion(x, y, z, w);
	}
}
