/*
 * At Start, when the device is online, it fetches the text at _url. If the response contains _url
 * itself, it compares the version found after the first '$' with Application.version and activates
 * _updatePop when the server's version is newer. GoToUpdateOnClick opens _aos_URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class Dradetix_CheckVersion : MonoBehaviour
{
    bool bOnline = true;

    public GameObject _updatePop;

    public string _aos_URL = string.Empty;
    public string _url = string.Empty;

    void Start ()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            bOnline = false;
        }
        else
        {
            bOnline = true;
        }
        if(bOnline)
        {
            StartCoroutine(CheckVersion());
        }
    }

    public void GoToUpdateOnClick()
    {
        Application.OpenURL(_aos_URL);
    }

    IEnumerator CheckVersion()
    {
        UnityWebRequest www = UnityWebRequest.Get(_url);
        yield return www.Send();       
 
        if(!www.isError)
        {
            string data = www.downloadHandler.text;
            if (data.Contains(_url))
            {
                string[] Datas = data.Split('$');
            
                // Datas[1] is the text between the first and second '$'. It and
                // Application.version must each have at least three dot-separated integer parts,
                // or the indexing or parsing throws and the coroutine stops.
                string[] fromServer = Datas[1].Split('.');
                string[] fromClient = Application.version.Split('.');
 
                int ser1 = int.Parse(fromServer[0]);
                int ser2 = int.Parse(fromServer[1]);
                int ser3 = int.Parse(fromServer[2]);

                bool bMustUpdate = false;
                int cli1 = int.Parse(fromClient[0]);
                int cli2 = int.Parse(fromClient[1]);
                int cli3 = int.Parse(fromClient[2]);
                // Compares major, then minor, then patch. For example, server 1.2.0 against client
                // 1.1.9: the minors differ and 2 > 1, so an update is required; 1.1.9 against
                // 1.2.0 gives false.
                if (ser1 != cli1) bMustUpdate = ser1 > cli1;
                else if (ser2 != cli2) bMustUpdate = ser2 > cli2;
                else bMustUpdate = ser3 > cli3;

                if(bMustUpdate)
                {
                    _updatePop.SetActive(true);
                }
            }
        }
    }
}
