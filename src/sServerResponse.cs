/*
 * Holds one WWW server request with its callback, timings and job id.
 */
using UnityEngine;

public struct sServerResponse
{
	public WWW m_resuestedWWW;
	public ServerCallback m_callBack;
	public float m_startTime; 
	public float m_endTime;
	public float m_responseTime;
	public int m_jobId;
}
