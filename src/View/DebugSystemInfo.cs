/*
 * On-screen debug panel. Start hides the stats canvas and its buttons, starts an FPS sampling
 * coroutine, writes a one-time hardware summary, and hooks Unity's log so errors and exceptions
 * are collected. While the canvas is enabled, Update renders the latest FPS sample and three
 * memory figures every frame. Logout and relogin requests, from F5 or the buttons, leave through
 * the two signals for a mediator to handle.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.View {
	public class DebugSystemInfo : AbstractView {
		/// <summary>
		/// Bytes per megabyte (1024 × 1024); for example, 52428800 bytes shows as 50 MB.
		/// </summary>
		const float BytesToMegabytesDivisor = 1048576f;

		[SerializeField] Canvas _canvasStats;
		public Signal OnLogout = new Signal();
		public Signal OnRelogin = new Signal();
		/// <summary>
		/// Latest FPS sample, written by CalculateFps and read by Update.
		/// </summary>
		float _frameCount;
		[SerializeField] Button _btnLogout;
		[SerializeField] Button _btnRelogin;
		[SerializeField] Text _txtFps;
		[SerializeField] Text _txtMemMono;
		[SerializeField] Text _txtMemReserved;
		[SerializeField] Text _txtMemTotal;
		[SerializeField] Text _txtOutput;
		[SerializeField] Text _txtSystemInfo;
		[SerializeField] Text _txtTrace;
		StringBuilder _traceLog;

		protected override void Start() {
			base.Start();
			_canvasStats.enabled = false;
			_btnLogout.gameObject.SetActive( false );
            _btnRelogin.gameObject.SetActive(false);
            _txtOutput.text = string.Empty;
			_txtTrace.text = string.Empty;
			StartCoroutine( CalculateFps() );
			_txtSystemInfo.text = "CPU: " + SystemInfo.processorType + " [" + SystemInfo.processorCount +
				" Cores]\nMODEL: " + SystemInfo.deviceName + " - " + SystemInfo.deviceType + "; OS: " +
				SystemInfo.operatingSystem + "\nRAM: " + SystemInfo.systemMemorySize +
				" MB; VRAM: " + SystemInfo.graphicsMemorySize + " MB; SM: " +
				GetQualifiedShaderModel( SystemInfo.graphicsShaderLevel );
			_traceLog = new StringBuilder();
			Application.logMessageReceived += LogException;
		}

		public IEnumerator CalculateFps() {
			while(true) {
				// Capture frame-per-second
				if(Time.timeScale == 1) {
					// The sample is the inverse of one frame's deltaTime taken after a 0.1 s wait,
					// so a sampling cycle lasts 0.6 s; while timeScale is not 1, the old value
					// stays.
					yield return new WaitForSeconds( 0.1f );
					_frameCount = 1 / Time.deltaTime;
				}
				yield return new WaitForSeconds( 0.5f );
				// Execute the coroutine every 0.5 seconds
			}
		}

		protected void Update() {
			// Show on screen (int) Frames Per Second and Memory Allocated to the game
			if(!_canvasStats.enabled) return;
			var frame = Mathf.Round( _frameCount );
			// Green at 24 FPS or more, yellow above 15, red otherwise; for example, 20 FPS shows
			// yellow with 50 ms per frame.
			_txtFps.text = "FPS: <color=\"#" + ( frame >= 24 ? "00ff00" : ( frame > 15 ? "ffff00" : "ff0000" ) ) +
				"\">" + frame + "</color>" + " [" + Math.Round( 1000f / frame, 2 ) + " ms]";
			_txtMemTotal.text = "Mem Alloc: " + Math.Round( Profiler.GetTotalAllocatedMemory() / BytesToMegabytesDivisor, 0 ) + " MB";
			_txtMemReserved.text = "Mem Rsrvd: " + Math.Round( Profiler.GetTotalReservedMemory() / BytesToMegabytesDivisor, 0 ) + " MB";
            _txtMemMono.text = "Mem Mono: " + Math.Round( Profiler.GetMonoUsedSize() / BytesToMegabytesDivisor, 0 ) + " MB";
		}

		protected void LateUpdate() {
			if(Input.GetKeyDown( KeyCode.F5 )) {
				OnLogout.Dispatch();
			}
		}

		public void OnLogoutButtonClicked( Button button ) {
			// One handler serves both buttons, and any button other than relogin counts as logout.
			if(button == _btnRelogin) {
				OnRelogin.Dispatch();
			} else {
				OnLogout.Dispatch();
			}
		}

        void LogException(string condition, string stacktrace, LogType type) {
            // Warnings and plain logs are ignored. Each error adds its message, stack trace and a
            // blank line to the running log, and the panel opens without activating its buttons.
            if (type != LogType.Exception && type != LogType.Error) {
                return;
            }
			_traceLog.Append( condition );
			_traceLog.AppendLine();
			_traceLog.Append( stacktrace );
			_traceLog.AppendLine();
			_traceLog.AppendLine();
			_txtTrace.text = _traceLog.ToString();
			_canvasStats.enabled = true;
		}

		public void LogDebug( string output ) {
			_txtOutput.text = output;
		}

		public void ToggleStats() {
			_canvasStats.enabled = !_canvasStats.enabled;
			if(_canvasStats.enabled) {
				_btnLogout.gameObject.SetActive( true );
				_btnRelogin.gameObject.SetActive( true );
			} else {
				_btnLogout.gameObject.SetActive( false );
				_btnRelogin.gameObject.SetActive( false );
			}
		}

		static string GetQualifiedShaderModel( int graphicsShaderLevel ) {
			// Unlisted levels such as 45 show as "Model unknown (45)".
			switch(graphicsShaderLevel) {
				case 20:
					return "2.x";
				case 30:
					return "3.0";
				case 40:
					return "4.0 (DX10.0)";
				case 41:
					return "4.1 (DX10.1)";
				case 50:
					return "5.0 (DX11.0)";
				default:
					return "Model unknown (" + graphicsShaderLevel + ")";
			}
		}
	}
}
