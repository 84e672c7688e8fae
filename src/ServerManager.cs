/*
 * Sends form posts and a version query to server URLs and hands each reply to a callback. Each
 * request method wraps a WWW in a ServerJob, gives it an id from a shared static counter, starts
 * its StartJob coroutine on this MonoBehaviour, and returns the job or its id. The coroutine waits
 * for the request, times it, calls the callback if one is still set, then tells
 * ServerManager.INSTANCE it is done, so Awake must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.XPath;

public class ServerJob
{
    private int m_jobId;
    private WWW m_request;
    private ServerCallback m_callBack;

    private sServerResponse m_response;

    public ServerJob(WWW request, ServerCallback callBack, int id)
    {
        m_request = request;
        m_callBack = callBack;

        m_jobId = id;
    }

    public int JobId
    {
        get 
        {
            return m_jobId;
        }
    }

    /// <summary>
    /// StartJob copies the callback into the response when it starts, so clearing it later only
    /// stops the call.
    /// </summary>
    public void RemoveCallBack()
    {
        m_callBack = null;    
    }

    public IEnumerator StartJob()
    {
        m_response = new sServerResponse();
        m_response.m_startTime = Time.time;
        m_response.m_resuestedWWW = m_request;
        m_response.m_callBack = m_callBack;
        m_response.m_jobId = m_jobId;

        // Yielding a WWW pauses the coroutine until the download finishes or fails.
        yield return m_request;

        m_response.m_endTime = Time.time;
        // For example, a start of 2.0 and an end of 3.5 give 1.5 seconds of Time.time.
        m_response.m_responseTime = m_response.m_endTime - m_response.m_startTime;

        if (m_callBack != null)
        {
            m_callBack(m_response);
        }

        ServerManager.INSTANCE.JobDone(this);
    }
}

public class ServerManager : MonoBehaviour {

	public static ServerManager INSTANCE;

	// Use this for initialization
	void Awake () {
        INSTANCE = this;
	}

    private static int JOB_COUNT = 0;
    private static ArrayList m_jobList = new ArrayList();

    public ServerJob UpdateLeaderBoard(string data, ServerCallback callBack)
    {
        WWWForm form = new WWWForm();

        string encryptedData = Encription.SimpleTripleDes(data);

        form.AddField("data", encryptedData);

        WWW request = new WWW(KEYS.SCORE_URL_LIVE, form);

        // The post-increment passes the current count, so ids run 0, 1, 2 across all request
        // types.
        ServerJob job = new ServerJob(request, callBack, JOB_COUNT++);
        StartCoroutine(job.StartJob());

        m_jobList.Add(job);

        return job;
    }

    public int UpdateEmail(string data, ServerCallback callBack)
    {
        string encryptedData = Encription.SimpleTripleDes(data);

        WWWForm form = new WWWForm();
        form.AddField("data", encryptedData);

        WWW request = new WWW(KEYS.EMAIL_URL_LIVE, form);

        ServerJob job = new ServerJob(request, callBack, JOB_COUNT++);
        StartCoroutine(job.StartJob());

        return job.JobId;
    }

    public int GetVersion(ServerCallback callBack)
    {
        // The random nocache value gives each version request a different URL.
        WWW request = new WWW(KEYS.VERSION_URL_LIVE + "?nocache=" + Random.Range(0, int.MaxValue));

        ServerJob job = new ServerJob(request, callBack, JOB_COUNT++);
        StartCoroutine(job.StartJob());

        m_jobList.Add(job);

        return job.JobId;
    }

    public void JobDone(ServerJob job)
    {
        // ArrayList.Remove does nothing when the job is not in the list.
        m_jobList.Remove(job);
    }
}
