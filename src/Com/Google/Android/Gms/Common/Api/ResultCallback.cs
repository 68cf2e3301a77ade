using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// R is constrained to Result so the callback can always read a status.
	/// </summary>
	public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>
		///     Called when the <code>Result</code> is generated.
		/// </summary>
		/// <param name="arg_Result_1">Arg result 1.</param>
		void onResult(R arg_Result_1);
	}
}
