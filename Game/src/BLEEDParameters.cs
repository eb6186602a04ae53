using System;
using UnityEngine;

/// <summary>
/// The named parameters of a level object (Boundary_Camera's zoom, sky and light values, a
/// MovingObject's path, a spawn's Parent...), kept on the object's root. BLEEDUI edits them,
/// LevelSave stores them with the level and the loaders set them back by name. The editor keeps this
/// component when it strips runtime behaviours (DeleteRuntimeComponents).
/// </summary>
[Serializable]
public class BLEEDParameters : MonoBehaviour
{
	public BLEEDParam[] parameters = new BLEEDParam[0];
	public BLEEDParameters () : base ()
	{
	}
	
	/// <summary>
	/// The object's own array (edits to its entries change the object), or null when the object
	/// has no parameters component.
	/// </summary>
	public static BLEEDParam[] GetParameters (GameObject obj)
	{
		if (!obj)
		{
			return null;
		}
		BLEEDParameters component = obj.GetComponent(typeof(BLEEDParameters)) as BLEEDParameters;
		if (!component)
		{
			return null;
		}
		if (component.parameters == null)
		{
			component.parameters = new BLEEDParam[0];
		}
		return component.parameters;
	}
	
	private static BLEEDParam GetParamByName (GameObject obj, string name)
	{
		BLEEDParam[] list = GetParameters(obj);
		if (list != null)
		{
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] != null && list[i].name == name)
				{
					return list[i];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// 0 when the object or the parameter is missing.
	/// </summary>
	public static float GetValueByName (GameObject obj, string name)
	{
		BLEEDParam param = GetParamByName(obj, name);
		return (param != null) ? param.value : 0;
	}
	
	/// <summary>
	/// An empty string when the object or the parameter is missing.
	/// </summary>
	public static string GetStringValueByName (GameObject obj, string name)
	{
		BLEEDParam param = GetParamByName(obj, name);
		return (param != null && param.stringValue != null) ? param.stringValue : string.Empty;
	}
	
	public static void SetValueByName (GameObject obj, string name, float value)
	{
		BLEEDParam param = GetOrAddParam(obj, name);
		if (param != null)
		{
			param.value = value;
		}
	}
	
	public static void SetStringValueByName (GameObject obj, string name, string value)
	{
		BLEEDParam param = GetOrAddParam(obj, name);
		if (param != null)
		{
			param.stringValue = (value != null) ? value : string.Empty;
		}
	}
	
	/// <summary>
	/// A name the object does not list yet is added to it, so a value set by name (from a level
	/// file or the in-game editor) is kept and saved; an object without the component takes none.
	/// </summary>
	private static BLEEDParam GetOrAddParam (GameObject obj, string name)
	{
		BLEEDParam param = GetParamByName(obj, name);
		if (param == null && GetParameters(obj) != null)
		{
			BLEEDParameters component = obj.GetComponent(typeof(BLEEDParameters)) as BLEEDParameters;
			param = new BLEEDParam();
			param.name = name;
			BLEEDParam[] longer = new BLEEDParam[component.parameters.Length + 1];
			Array.Copy(component.parameters, longer, component.parameters.Length);
			longer[component.parameters.Length] = param;
			component.parameters = longer;
		}
		return param;
	}
	
}
