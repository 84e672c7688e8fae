/*
 * A singleton that persists across scenes and runs WWW requests as coroutines. Call must be
 * started with StartCoroutine: it waits for the request, passes it to the callback, then clears
 * currentRequest. Only the latest request is tracked, so CancelRequest disposes only that one.
 */
using UnityEngine;
using System.Collections;

public class NetController : MonoBehaviour
{
    private static NetController instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public static NetController GetInstance()
    {
        return instance;
    }

    private WWW currentRequest;
    public IEnumerator Call(WWW www, Callback callBackFunc)
    {
        currentRequest = www;
        yield return www;

        callBackFunc(www);

        currentRequest = null;
    }

    public void CancelRequest()
    {
        if (currentRequest != null)
        {
            currentRequest.Dispose();
        }
    }

    public delegate void Callback(WWW www);
}
