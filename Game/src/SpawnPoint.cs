/*
 * Marks where a character appears and builds it there. On start it can move itself under a scene
 * object named by its "Parent" parameter. CreateCharacterAndBall loads a prefab from
 * Resources/GamePrefabs at this point's position and rotation, creates a ball only for the first
 * spawn, and sets facing from IsFlipped.
 */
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
        if (BLEEDParameters.GetParameters(this.gameObject) != null)
        {
            string parentName = BLEEDParameters.GetStringValueByName(this.gameObject, "Parent");
            UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("SpawnPoint Parent=", parentName));
            // An empty name, or one that matches no scene object, leaves the spawn point in place;
            // only a found parent sets the pause flag and reparents.
            if (parentName != string.Empty)
            {
                GameObject parent = GameObject.Find(parentName);
                if (parent)
                {
                    VeldaTro.pauseWhileShooting = true;
                    this.gameObject.transform.parent = parent.transform;
                }
            }
        }
    }

    public virtual GameObject CreateCharacterAndBall(string charPrefabName, string ballPrefabName)
    {
        object prefab = Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("GamePrefabs/", charPrefabName), typeof(GameObject));
        GameObject character = (GameObject)Instantiate((UnityEngine.Object)prefab, this.transform.position, this.transform.rotation);
        DudeCharacterController dudeCharacterController = (DudeCharacterController)character.GetComponent(typeof(DudeCharacterController));
        dudeCharacterController.isSecond = this.IsSecondSpawn;
        if (!this.IsSecondSpawn)
        {
            dudeCharacterController.CreateBall(ballPrefabName);
        }
        // Facing is (1, 0) normally and (-1, 0) when IsFlipped is set.
        dudeCharacterController.SetFlip(!this.IsFlipped ? new Vector2(1, 0) : new Vector2((-1), 0));
        return character;
    }

    public virtual void Main()
    {
    }
}
