/*
 * On start, sets the money balance to zero, switches to the configured room scene, disables the
 * sun's light, and then destroys this object half a second later.
 */
using UnityEngine;

public class SetPlayersSpawn : MonoBehaviour
{
    public SceneData roomSceneData;

    private void Start()
    {
        Set();
        Destroy(gameObject, 0.5f);
    }

    private void Set()
    {
        MoneyManager.Balance = System.Decimal.Zero;
        SwitchWork.SwitchScene(roomSceneData, true, true);
        Sun.instance.thislight.enabled = false;
    }
}
