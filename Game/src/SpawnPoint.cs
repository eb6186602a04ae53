using System;
using UnityEngine;

[Serializable]
public class SpawnPoint : MonoBehaviour
{
    public bool IsSecondSpawn;
    public bool IsFlipped;

    public SpawnPoint()
    {
        IsSecondSpawn = false;
        IsFlipped = false;
    }

    public virtual void Start()
    {
        // An optional Parent value names a scene object to attach to; it is ignored if empty or
        // not found.
        if (BLEEDParameters.GetParameters(this.gameObject) != null)
        {
            string stringValueByName = BLEEDParameters.GetStringValueByName(this.gameObject, "Parent");
            UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("SpawnPoint Parent=", stringValueByName));
            if (stringValueByName != string.Empty)
            {
                GameObject gameObject = GameObject.Find(stringValueByName);
                if (gameObject)
                {
                    // Having a moving parent sets the game to pause while shooting.
                    VeldaTro.pauseWhileShooting = true;
                    this.gameObject.transform.parent = gameObject.transform;
                }
            }
        }
    }

    /// <summary>
    /// Loads the character from Resources/GamePrefabs and places it at this spawn's pose. The
    /// prefab must have a DudeCharacterController.
    /// </summary>
    public virtual GameObject CreateCharacterAndBall(string charPrefabName, string ballPrefabName)
    {
        object @object = Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("GamePrefabs/", charPrefabName), typeof(GameObject));
        GameObject gameObject = (GameObject)Instantiate((UnityEngine.Object)@object, this.transform.position, this.transform.rotation);
        DudeCharacterController dudeCharacterController = (DudeCharacterController)gameObject.GetComponent(typeof(DudeCharacterController));
        dudeCharacterController.isSecond = this.IsSecondSpawn;
        // Only the first spawn creates a ball.
        if (!this.IsSecondSpawn)
        {
            dudeCharacterController.CreateBall(ballPrefabName);
        }
        // A flipped spawn faces -x; otherwise it faces +x.
        dudeCharacterController.SetFlip(!this.IsFlipped ? new Vector2(1, 0) : new Vector2((-1), 0));
        return gameObject;
    }

    public virtual void Main()
    {
    }
}
