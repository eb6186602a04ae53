/*
 * Destroys this object's parent, and with it the whole indicator, three seconds after the
 * component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class ShotIndicatorBehavior : MonoBehaviour
{
    public ShotIndicatorBehavior()
    {
    }

    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        Destroy(transform.parent.gameObject);
    }

    public virtual void Main()
    {
    }
}
