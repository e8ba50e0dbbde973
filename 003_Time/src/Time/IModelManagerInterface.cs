using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;

namespace Time
{
	internal interface IModelManagerInterface
	{
		MobileServiceClient Client {
			get;
			set;
		}

		/// <summary>
		/// Pushs the pull async.
		/// </summary>
		/// <returns>The pull async.</returns>
		/// <param name="runPull">If set to <c>true</c> run pull.</param>
		Task PushPullAsync(bool runPull = true);
	}
}
