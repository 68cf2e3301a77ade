using UnityEngine;

public class PlayingTime
{
	// 開始時刻
	private float startStageTimeSec;
	/// <summary>
	/// サスペンドした時間の合計.
	/// </summary>
	private float suspendTimeSecTotal;
	/// <summary>
	/// サスペンドにされた時刻.
	/// </summary>
	private float onPauseTimeSec;

	/// <summary>
	/// 現在の合計経過時間 秒.
	/// </summary>
	public long PastTimeSec
	{
		get
		{
			// Truncated toward zero, so for example 12.9 seconds reads as 12.
			return (long)(Time.realtimeSinceStartup - startStageTimeSec - suspendTimeSecTotal);
		}
	}

	/// <summary>
	/// 経過時間をリセットします.
	/// </summary>
	public void Reset()
	{
		suspendTimeSecTotal = 0;
		startStageTimeSec = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 経過時間をサスペンドにする(一時停止).
	/// </summary>
	public void Suspend()
	{
		// A second Suspend before Resume overwrites the pause start, so the earlier part of that
		// pause counts as play time.
		onPauseTimeSec = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 経過時間をレジューム（再開).
	/// </summary>
	public void Resume()
	{
		// Calling Resume without a prior Suspend subtracts the whole time since startup, because
		// onPauseTimeSec is then 0.
		suspendTimeSecTotal += Time.realtimeSinceStartup - onPauseTimeSec;
		onPauseTimeSec = 0;
	}
}
