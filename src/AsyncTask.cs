using UnityEngine;
using System.Collections;

/// <summary>
/// One download started by AsyncLoader: waits for the WWW, hands it to the callback, then takes
/// itself off the loader's list.
/// </summary>
public class AsyncTask
{
	private int m_taskId;
	private WWW m_www;
	private AsyncTaskCallBack m_callBack;

	public AsyncTask(int id, WWW www, AsyncTaskCallBack callBack)
	{
		m_taskId = id;
		m_www = www;
		m_callBack = callBack;
	}

	public IEnumerator StartTask()
	{
		yield return m_www;

		if (m_www.error != null && m_www.error != string.Empty)
		{
			Debug.LogWarning("Task " + m_taskId + " loading failed: " + m_www.url + " -> " + m_www.error);
		}

		if (m_callBack != null)
		{
			m_callBack(m_www);
		}

		if (AsyncLoader.INSTANCE != null)
		{
			AsyncLoader.INSTANCE.JobDone(this);
		}
	}
}
