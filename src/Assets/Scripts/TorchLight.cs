/*
 * Each enable cancels any pending burnout and schedules a new one about 400 to 450 seconds out.
 */
using UnityEngine;

public class TorchLight : MonoBehaviour
{
    void OnEnable() {
        CancelInvoke("TorchBurnout");
        Invoke("TorchBurnout", CRandom.Range(400, 450));
    }

    void TorchBurnout() {
    }
}
