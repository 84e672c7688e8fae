/*
 * Runs asset downloads as coroutines, wrapping each WWW request in an AsyncTask numbered from a
 * shared counter and keeping it listed until JobDone removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;

public class AsyncLoader : MonoBehaviour
{
    public static AsyncLoader INSTANCE;

    System.Collections.Generic.List<AsyncTask> taskList = new List<AsyncTask>();

    static int TASK_COUNT = 0;

    void Awake()
    {
        // Whichever instance runs Awake last is the one other code reaches.
        INSTANCE = this;
    }
    
    public IEnumerator LoadAsset(WWW www, AsyncTaskCallBack callback = null)
    {
        Debug.Log("Loading from: " + www.url);

        AsyncTask task = new AsyncTask(TASK_COUNT++, www, callback);
        taskList.Add(task);

        yield return StartCoroutine(task.StartTask());
    }


    public void JobDone(AsyncTask task)
    {
        taskList.Remove(task);
    }



}
