/*
 * Quits the application through Unity's Application.Quit when the close-app signal fires.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
	[FiredBy(typeof(CloseAppSignal), false)]
	public class CloseAppCommand : Command
	{
	    public CloseAppCommand()
		{}

		public override void Execute()
		{
			Application.Quit();
		}
	}
}
