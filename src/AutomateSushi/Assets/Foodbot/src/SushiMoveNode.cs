/*
 * At Start, registers this marker's name and world position with SushiMovement.instance, then
 * hides its renderer.
 */
using UnityEngine;
using GameName.Serializable;

public class SushiMoveNode : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SushiMovement gSushiMovement = SushiMovement.instance;
        gSushiMovement.AddMoveNode(gameObject.name, gameObject.transform.position);
        renderer.enabled = false;
    }
}
