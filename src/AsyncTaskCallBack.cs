using UnityEngine;

/// <summary>
/// Called by an AsyncTask when its download has finished, with the finished WWW (check its error).
/// </summary>
public delegate void AsyncTaskCallBack(WWW www);
