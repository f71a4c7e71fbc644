/*
 * Base class for commands that talk to the server. It keeps one static list of lock keys that
 * every RemoteCommand instance shares, so a given key can be held by only one command at a time.
 * StartExclusive prefixes the selector with the concrete class name, adds it to the list and
 * retains the command. EndExclusive removes the key, detaches the two signal listeners and
 * releases the command. When the maintenance signal or the version-mismatch signal fires,
 * StopExecution releases the command and empties the whole list.
 */
using strange.extensions.command.impl;
using ELVABEX.MVCS.Service;
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	/// <summary>
	/// Abstract base class for all commands that send something to the server
	/// It supports mechanisms to circumvent the use of concurrent request on the same service
	/// </summary>
	public abstract class RemoteCommand : Command
	{
		//-------------------------------------------------------------------------

		[Inject] public TriggerMaintenanceSignal MaintenanceSignal { get; set; }
		[Inject] public IGameService Service { get; set; }
		[Inject] public VersionMismatchSignal VersionMismatchSignal { get; set; }

		//-------------------------------------------------------------------------

		protected static List<string> ConcurrentRequests = new List<string>();

		//=========================================================================

		protected RemoteCommand()
		{
		}

		//-------------------------------------------------------------------------

		[PostConstruct]
		public void ListenToMaintenance()
		{
			// PostConstruct attaches these listeners as soon as injection finishes, so every
			// subclass reacts to either signal even before Execute runs.
			MaintenanceSignal.AddListener(StopExecution);
			VersionMismatchSignal.AddListener(StopExecution);
		}

		//-------------------------------------------------------------------------

		protected void StopExecution()
		{
			MaintenanceSignal.RemoveListener(StopExecution);
			VersionMismatchSignal.RemoveListener(StopExecution);

			Release();
			// Clearing the shared list drops the keys of every pending command, not only this
			// one's.
			ConcurrentRequests.Clear();
		}

		//=========================================================================

		protected bool StartExclusive(string selector)
		{
			return StartExclusive(this, selector);
		}

		protected static bool StartExclusive(RemoteCommand command, string selector)
		{
			// SetPlayerCardCommand passing "SetPlayerCard_7" gets the key
			// "SetPlayerCardCommand/SetPlayerCard_7". Equal selectors from different command
			// classes therefore never collide.
			selector = string.Format("{0}/{1}", command.GetType().Name, selector);

			if (ConcurrentRequests.Contains(selector))
			{
				return false;
			}
			ConcurrentRequests.Add(selector);
			command.Retain();
			return true;
		}

		//-------------------------------------------------------------------------

		protected void EndExclusive(string selector)
		{
			EndExclusive(this, selector);
		}

		protected static void EndExclusive(RemoteCommand command, string selector)
		{
			selector = string.Format("{0}/{1}", command.GetType().Name, selector);

			if (ConcurrentRequests.Contains(selector))
			{
				ConcurrentRequests.Remove(selector);
			}
			command.MaintenanceSignal.RemoveListener(command.StopExecution);
			command.VersionMismatchSignal.RemoveListener(command.StopExecution);
			// Checking the retain flag skips Release for a command that is not retained.
			if (command.retain)
			{
				command.Release();
			}
		}

		//-------------------------------------------------------------------------
	}
}
