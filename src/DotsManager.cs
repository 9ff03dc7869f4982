/*
 * Runs one numbered dot. While enabled it listens to stage events. On a cleared stage it plays its
 * particle effect for 1.5 seconds. On quit it returns itself to the object pool under
 * poolItemName. It also turns its DragObject on or off with edit mode and shows its label for
 * hints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DotsManager : MonoBehaviour
{
    public int _index;
    public TextMesh _text;
    public ParticleSystem _eft;

    public string poolItemName = "Dot";

    private void OnEnable()
    {
        EventManager.OnClearStage += ClearSuccess;
        EventManager.OnQuitStage += ClearQuit;
        EventManager.OnEditMode += SetEditMode;
        EventManager.OnHint += ShowNum;

        // Labels are one-based, so index 0 shows 1.
        _text.text = (_index + 1).ToString();
    }

    /// <summary>
    /// Unsubscribing here stops disabled, pooled dots from still reacting to stage events.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnClearStage -= ClearSuccess;
        EventManager.OnQuitStage -= ClearQuit;
        EventManager.OnEditMode -= SetEditMode;
        EventManager.OnHint -= ShowNum;
    }

    void ClearSuccess()
    {
        StartCoroutine(Clear(1.5f));
    }

    void ClearQuit()
    {
        Singleton<ObjectPool>.Instance.PushToPool(poolItemName, gameObject);
    }

    public IEnumerator Clear(float time)
    {
        _eft.Play();
        yield return new WaitForSeconds(time);
        _eft.Stop();
    }

    void SetEditMode(bool isOn)
    {
        if (isOn)
            GetComponent<DragObject>().enabled = true;
        else
            GetComponent<DragObject>().enabled = false;
    }

    void ShowNum(int n)
    {
        // A hint of n shows every label numbered up to n; for example, n 3 shows 1, 2 and 3. This
        // method never hides a label.
        if(_index + 1 <= n)
            _text.gameObject.SetActive(true);
    }

}
