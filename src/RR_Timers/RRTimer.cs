/*
* System to handle timing functions, good in replacement of using Invoke( name, delay )
*/

using UnityEngine;

namespace RR_Timers {

#region RRTimerTicker
/// Handles updating the timers and removing them. 
// More efficiency - 1 timer's worth of Update() calls for ALL code which uses this.
// Control - Removal of one timer doesn't affect the others, because we're not removing
// Invoke calls via CancelInvoke() - only our own Tick updated method is being removed
// from the list.
public class RRTimerTicker : MonoBehaviour {
	// INSTANCE
	private static RRTimerTicker instance;
	
	// Register the timers
	private static System.Collections.Generic.List<RRTimer> timers = new System.Collections.Generic.List<RRTimer>();
	
	public static RRTimerTicker Instance {
		get {
			// Creates a hidden ticker on first use, so timers work without placing one in the
			// scene.
			if( !instance ) {
				GameObject gameObject = new GameObject("RRTimerTicker", typeof( RRTimerTicker ) );
				instance = gameObject.GetComponent<RRTimerTicker>();
			}
			return instance;
		}
	}
	
	void OnEnable()  {
		gameObject.hideFlags = HideFlags.HideInHierarchy;
	}
	
	void OnDisable()  {
		// Dropping the list on disable means every auto-ticked timer stops getting ticks and must
		// be started again.
		timers = new System.Collections.Generic.List<RRTimer>();
	}
	
	public void AddTimer( RRTimer newTimer ) {
		// Ensure no instantiation of the same timers.
		if( !timers.Contains( newTimer ) ) {
			timers.Add( newTimer );
		}
	}
	
	public void RemoveTimer( RRTimer oldTimer ) {
		while( timers.Contains( oldTimer ) ) {
			timers.Remove( oldTimer );
		}
	}
	
	// Update timers.
	void Update() {
		// Timers finished here stay in the list until the removal pass below, so ticking never
		// changes the list while it is walked.
		for( int i=0; i < timers.Count; i++ ) {
			timers[i].Tick( Time.deltaTime );
		}
		for( int j = 0; j < timers.Count; j++ ) {
			if( !timers[j].bActive ) {
				// RemoveTimer takes out every copy, and j-- keeps the next timer from being
				// skipped after the list shifts down.
				RemoveTimer( timers[j] );
				j--;
			}
		}
	}
}
#endregion RRTimerTicker

#region RRTimer

	/// <example>
	/// new RRTimer( 10f, delegate(){ Debug.Log( "Yo" ); } );
	/// </example>
	public class RRTimer {
		public bool bLooping, bTimerFinished, bActive, bAutoTick = true;
		
		/// <summary>
		/// Count in seconds.
		/// </summary>
		public double timeRemaining;
		
		/// <summary>
		/// How long to wait until done.
		/// </summary>
		public double timerLength;

		public int loopsLeft, loopCount;
		
		public bool bPaused;
		private System.Action action;
		
		public RRTimer( float TimerLength, System.Action Action, int LoopCount = 0, bool AutoTick = true ) {
			action = Action;
			Init( TimerLength, LoopCount, AutoTick );
		}
		
		/// <summary>
		/// Used by subclasses that keep their own typed action, so the base action stays null and
		/// ExcecuteTimer must be overridden.
		/// </summary>
		protected RRTimer( float TimerLength, int LoopCount, bool AutoTick ) {
			Init( TimerLength, LoopCount, AutoTick );
		}
		
		void Init( float TimerLength, int LoopCount, bool AutoTick ) {
			timerLength = TimerLength;
			bAutoTick = AutoTick;
			timeRemaining = timerLength;
			loopCount = LoopCount;
			loopsLeft = loopCount;
			bTimerFinished = false;
			bActive = true;
			Start();
		}
		
		protected virtual void ExcecuteTimer() {
			action.Invoke();
		}
		
		/// <summary>
		/// Has no effect on auto-ticked timers, so they never get ticked twice in one frame.
		/// </summary>
		public void ManualTick( double deltaTime ) {
			if( !bAutoTick ) Tick( deltaTime );
		}
		
		internal void Tick( double gameDeltaTime ) {
			if( bTimerFinished || !bActive || bPaused ) return;
			
			// The action fires on the tick after time runs out, so a 1.0 timer at 0.4 per frame
			// fires on the fourth tick, not the third.
			if( timeRemaining > 0.0 ) {
				timeRemaining = timeRemaining - gameDeltaTime;
			}
			else {
				timeRemaining = 0.0;
				ExcecuteTimer();
				// A negative loopCount repeats forever; otherwise the action runs loopCount + 1
				// times, so LoopCount 2 fires three times.
				if( loopsLeft > 0 || loopCount < 0 ) {
					loopsLeft--;
					timeRemaining = timerLength;
				}
				else
					Stop();
			}
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		public void Start() {
			bPaused = false;
			// Auto-ticked timers register with the shared ticker; manual ones rely only on
			// ManualTick.
			if( bAutoTick && RRTimerTicker.Instance ) {
				bActive = true;
				bTimerFinished = false;
				RRTimerTicker.Instance.AddTimer( this );
			} else if( !bAutoTick ) {
				bActive = true;
				bTimerFinished = false;
			}
		}
		
		/// <summary>
		/// Stop the timer and mark it as finished.
		/// </summary>
		public void Stop() {
			bTimerFinished = true;
			bActive = false;
		}
		
		/// <summary>
		/// Resets the timer's remaining time so it will repeat.
		/// </summary>
		public void Reset() {
			// Reset does not register with the ticker; a timer already removed needs Start to run
			// again.
			timeRemaining = timerLength;
			loopsLeft = loopCount;
			bActive = true;
			bPaused = false;
			bTimerFinished = false;
		}
		
		/// <summary>
		/// Pause execution of the timer.
		/// </summary>
		public void Pause() {
			bPaused = true;
		}
	}
	
	// 1 params
	public class RRTimer<T1> : RRTimer {
		private System.Action<T1> action;
		protected T1 arg1;
		
		public RRTimer( float TimerLength, System.Action<T1> Action, T1 Arg1, int LoopCount = 0, bool AutoTick = true ) : base( TimerLength, LoopCount, AutoTick ) {
			action = Action;
			arg1 = Arg1;
		}
		
		protected RRTimer( float TimerLength, int LoopCount, bool AutoTick ) : base( TimerLength, LoopCount, AutoTick ) {
		}
		
		protected override void ExcecuteTimer() {
			action.Invoke( arg1 );
		}
	}
	
	// 2 params
	public class RRTimer<T1, T2> : RRTimer<T1> {
		private System.Action<T1, T2> action;
		protected T2 arg2;
		
		public RRTimer( float TimerLength, System.Action<T1, T2> Action, T1 Arg1, T2 Arg2, int LoopCount = 0, bool AutoTick = true ) : base( TimerLength, LoopCount, AutoTick ) {
			action = Action;
			arg1 = Arg1;
			arg2 = Arg2;
		}
		
		/// <summary>
		/// Lets the next arity up call down the chain without an action; it assigns the inherited
		/// args itself.
		/// </summary>
		protected RRTimer( float TimerLength, int LoopCount, bool AutoTick ) : base( TimerLength, LoopCount, AutoTick ) {
		}
		
		protected override void ExcecuteTimer() {
			action.Invoke( arg1, arg2 );
		}
	}
	
	// 3 params
	public class RRTimer<T1, T2, T3> : RRTimer<T1, T2> {
		private System.Action<T1, T2, T3> action;
		protected T3 arg3;
		
		public RRTimer( float TimerLength, System.Action<T1, T2, T3> Action, T1 Arg1, T2 Arg2, T3 Arg3, int LoopCount = 0, bool AutoTick = true ) : base( TimerLength, LoopCount, AutoTick ) {
			action = Action;
			arg1 = Arg1;
			arg2 = Arg2;
			arg3 = Arg3;
		}
		
		protected RRTimer( float TimerLength, int LoopCount, bool AutoTick ) : base( TimerLength, LoopCount, AutoTick ) {
		}
		
		protected override void ExcecuteTimer() {
			action.Invoke( arg1, arg2, arg3 );
		}
	}
	
	// 4 params
	public class RRTimer<T1, T2, T3, T4> : RRTimer<T1, T2, T3> {
		private System.Action<T1, T2, T3, T4> action;
		protected T4 arg4;
		
		public RRTimer( float TimerLength, System.Action<T1, T2, T3, T4> Action, T1 Arg1, T2 Arg2, T3 Arg3, T4 Arg4, int LoopCount = 0, bool AutoTick = true ) : base( TimerLength, LoopCount, AutoTick ) {
			action = Action;
			arg1 = Arg1;
			arg2 = Arg2;
			arg3 = Arg3;
			arg4 = Arg4;
		}
		
		protected RRTimer( float TimerLength, int LoopCount, bool AutoTick ) : base( TimerLength, LoopCount, AutoTick ) {
		}
		
		protected override void ExcecuteTimer() {
			action.Invoke( arg1, arg2, arg3, arg4 );
		}
	}

#endregion RRTimer
}
