/*
 * A spin lock over one int, where 0 is free and 1 is held. Enter keeps swapping in 1 until the old
 * value was 0, and between attempts it waits on volatile reads so that waiting threads do not keep
 * writing. TryEnter makes a single attempt. A successful Enter or TryEnter begins a critical
 * region that only Exit ends, so each one needs exactly one Exit. Being a struct, the lock must be
 * used in place through a field; a copy has its own separate state.
 */
namespace TIME.Amnesia
{
	/// <summary>   
	/// Represents a primitive spin lock.
	/// </summary>
	internal struct AmnesiaLock
	{
		/// <summary>
		/// Read once for the type and used to choose between yielding and spinning.
		/// </summary>
		private static readonly bool _isSingleCpuMachine = System.Environment.ProcessorCount == 1;
		private int _lockState; // 0 == unlocked, 1 == locked

		/// <summary>
		/// Gets a value indicating whether thread hold lock.
		/// </summary>
		internal bool Locked
		{
			// Reports whether any thread holds the lock, since no owner is recorded.
			get { return _lockState == 1; }
		}

		/// <summary>
		/// Acquires lock.
		/// </summary>
		internal void Enter()
		{
			// The region begins before acquiring, and Exit ends it.
			System.Threading.Thread.BeginCriticalRegion();
			// Only an Exchange that returns 0 takes the lock. The inner loop just reads until the
			// lock looks free, then tries again.
			while (System.Threading.Interlocked.Exchange(ref _lockState, 1) != 0)
			{
				// リソースが開いたか確認
				while (System.Threading.Thread.VolatileRead(ref _lockState) == 1)
				{
					// CPU 数が 1 しかない場合は、スライスを譲ってやる必要がある
					if (_isSingleCpuMachine)
						Kernel32.SwitchToThread();
					else
						System.Threading.Thread.SpinWait(1);
				}
			}
		}

		/// <summary>   
		/// Tries to acquire lock without waiting.
		/// </summary>
		/// <returns>If acquired, it returns true. Contrary, it returns false.</returns>
		internal bool TryEnter()
		{
			System.Threading.Thread.BeginCriticalRegion();
			if (System.Threading.Interlocked.Exchange(ref _lockState, 1) == 0)
			{
				return true;
			}

			// A failed attempt ends the region it began, so begins and ends stay balanced.
			System.Threading.Thread.EndCriticalRegion();
			return false;
		}

		internal void Exit()
		{
			// Exit does not check which thread holds the lock. Interlocked.Exchange makes writes
			// made under the lock visible before it is released.
			System.Threading.Interlocked.Exchange(ref _lockState, 0);
			System.Threading.Thread.EndCriticalRegion();
		}
	}
}
