/*
 * Returns this object to the shared pool under poolItemName when a stage ends: 1.5 seconds after a
 * clear, or at once on quit. Handlers are added on enable and removed on disable, so a pooled
 * instance that is used again subscribes only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using EVVONEX;
using UnityEngine.SceneManagement;

public class OnewayManager : MonoBehaviour
{
      public string poolItemName = "OneWay";

    private void OnEnable()
    {
        EventManager.OnClearStage += ClearSuccess;
        EventManager.OnQuitStage += ClearQuit;
    }

    private void OnDisable()
    {
        EventManager.OnClearStage -= ClearSuccess;
        EventManager.OnQuitStage -= ClearQuit;
    }

    void ClearSuccess()
    {
        StartCoroutine(Clear(1.5f));
    }

    void ClearQuit()
    {
        Singleton<ObjectPool>.Instance.PushToPool(poolItemName, gameObject, null);
    }

    public IEnumerator Clear(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<ObjectPool>.Instance.PushToPool(poolItemName, gameObject, null);
    }
}
