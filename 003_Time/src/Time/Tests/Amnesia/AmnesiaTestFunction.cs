/*
 * Runs a multithreaded randomized stress test that applies the same operations to an AmnesiaStream
 * and a MemoryStream in each pair and throws when a compared result, property or content differs.
 * The public TestFunction starts worker threads that each run the private loop. It then polls the
 * shared error field once a second until a failure occurs or the duration ends. At that point it
 * sets error to a new exception so every worker loop stops. All workers share one AmnesiaLockList
 * of pairs and lock a pair while touching it, so a thread can act on and verify pairs created by
 * other threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#region System.IO

using System.IO;

#endregion

#region System.Threading

using System.Threading;

#endregion

#region TIME.AmnesiaStream

using TIME.Amnesia;

#endregion

#region TIME.Tests

using NUnit.Framework;

using TIME.Tests.Amnesia;

#endregion

namespace TIME.Tests.Amnesia
{
	public class AmnesiaTestFunction
	{
		// Test limits
		private static int MaxStreams = 512;
		/// <summary>
		/// Dtor and Close are skipped while the shared pool holds fewer than this many pairs; Ctor
		/// and FileCtor are skipped once it holds more than MaxStreams.
		/// </summary>
		private static int MinStreams = 16;
		/// <summary>
		/// Exclusive upper bound for random SetLength values.
		/// </summary>
		private static int MaxLength = 1048576;
		/// <summary>
		/// Exclusive upper bound of the buffer size for Write; start and count are then drawn
		/// inside that buffer.
		/// </summary>
		private static int MaxWriteCount = 10240;
		private static int MaxReadCount = 1024;

		// Test state.
		private static int testsPerSeed = 400;
		private static int _streamId = 0;
		/// <summary>
		/// Pool of stream pairs shared by every worker thread; fetched pairs go back with Return or
		/// leave with Remove.
		/// </summary>
		private static AmnesiaLockList<AmnesiaTwoStream> _streamList = new AmnesiaLockList<AmnesiaTwoStream>();
		/// <summary>
		/// Shared stop signal: workers loop while it is null, and a file-mode worker stores its
		/// failure here.
		/// </summary>
		private static Exception error;
		/// <summary>
		/// Interlocked.Increment returns the incremented value, so subtracting one hands out 0, 1,
		/// 2 and so on, each once even across threads.
		/// </summary>
		private static int streamId_next()
		{
			return Interlocked.Increment(ref _streamId) - 1;
		}

		// Test methods.

		public static void TestFunction(int randomSeed, TimeSpan duration, int threadCount)
		{

			//
			// Initialization
			//

			DateTime startTime = DateTime.Now;
			TimeSpan zero = new TimeSpan(0);

			Thread thread;
			List<Thread> threads;

			//
			// Testing Functions
			//

			threads = new List<Thread>();
			// With 4 threads, each worker draws a new seed every 400 executed operations.
			testsPerSeed = 100 * threadCount;
			error = null;
			for (int i = 0; i < threadCount; i++)
			{
				thread = new Thread(new ParameterizedThreadStart(ThreadTestFunction));
				thread.IsBackground = true;

				// The sign carries the output mode: a negative duration passes the seed unchanged
				// for console mode; otherwise -(seed+1) selects file mode, so seed 5 is sent as
				// -6.
				if (duration < zero)
				{
					thread.Start(randomSeed);
				}
				else
				{
					thread.Start(-(randomSeed + 1));
				}

				threads.Add(thread);
			}

			// A zero or negative duration keeps polling until a worker sets error; a positive one
			// also stops once the elapsed time reaches it.
			while (error == null)
			{
				Thread.Sleep(1000);

				if (duration <= zero)
				{
					continue;
				}

				if (DateTime.Now - startTime >= duration)
				{
					break;
				}
			}

			// Storing any non-null value makes every worker's while condition false, so the
			// workers end before the captured failure, if any, is rethrown.
			Exception _error = error;
			error = new Exception();

			if (_error != null)
			{
				throw _error;
			}
		}

		/// <summary>
		/// Decodes the packed argument: non-negative values run with console output, and negative
		/// ones are mapped back by -(value+1), so -6 becomes 5, and run with file output.
		/// </summary>
		private static void ThreadTestFunction(object parameter)
		{
			int randomSeed = (int)parameter;

			if (randomSeed >= 0)
			{
				TestFunction(randomSeed, useConsole: true);
			}
			else
			{
				TestFunction(-(randomSeed + 1), useConsole: false);
			}
		}

		/// <summary>
		/// Worker loop: each pass picks one of 14 operations and acquires or creates a pair. It
		/// applies the operation to both streams and compares them, hands the pair back, then
		/// checks every pooled pair. On failure it builds a report; the finally block always
		/// empties the pool and deletes temp files.
		/// </summary>
		private static void TestFunction(int randomSeed, bool useConsole)
		{
			//
			// Initialization.
			//

			AmnesiaTwoStream stream = null;
			AmnesiaTwoStream stream2 = null;

			int streamId;

			AmnesiaFunctionTest function = AmnesiaFunctionTest.Ctor;
			bool functionPostTest = false;

			int testCount = 0;

			Random random = new Random(randomSeed);
			DateTime timeStart = DateTime.Now;

			// seedList and streamCountList gain one entry per reseed and form the report's seed
			// table; fileNameList tracks temp files this thread created.
			List<int> seedList = new List<int>();
			List<int> streamCountList = new List<int>();
			List<string> fileNameList = new List<string>();

			//
			// Run tests.
			//

			try
			{
				while (error == null)
				{
					// A pass skipped by continue does not advance testCount, so a skip while
					// testCount is 0 draws yet another seed.
					if ((testCount % testsPerSeed) == 0)
					{
						randomSeed = random.Next();

						seedList.Add(randomSeed);
						random = new Random(randomSeed);

						testCount = 0;
						streamCountList.Add(_streamList.Count);

						if (useConsole)
						{
							// From the second seed on, prints the mean seconds per operation of
							// the batch just finished.
							if (seedList.Count > 1)
							{
								Console.WriteLine(Thread.CurrentThread.ManagedThreadId + " " + ((DateTime.Now - timeStart).TotalSeconds / testsPerSeed).ToString("f2") + " seconds per test");
							}
							else
							{
								Console.WriteLine(Thread.CurrentThread.ManagedThreadId);
							}
						}

						timeStart = DateTime.Now;
					}
					else if (testCount % 10 == 0)
					{
						if (useConsole)
						{
							Console.Write(".");
						}
					}

					// Cleared so a report shows whether the failure came during the operation or
					// in the pool-wide checks after it.
					functionPostTest = false;
					// Any value without a case below reaches a default branch and throws.
					function = (AmnesiaFunctionTest)random.Next(14);

					// First pass only decides whether the operation can run and fetches the pair
					// it needs; continue skips the operation uncounted.
					switch (function)
					{
						case AmnesiaFunctionTest.Ctor:
						case AmnesiaFunctionTest.FileCtor:
							{
								if (_streamList.Count > MaxStreams) 
								{
									continue;
								} 

								break;
							}

						case AmnesiaFunctionTest.Dtor:
						case AmnesiaFunctionTest.Close:
							{
								// A pair taken for Dtor or Close is removed later rather than
								// returned.
								if (_streamList.Count >= MinStreams)
								{
									stream = _streamList.GetRandomExclusive(random);
								}
								else
								{
									continue;
								}

								break;
							}

						case AmnesiaFunctionTest.CanRead:
						case AmnesiaFunctionTest.CanSeek:
						case AmnesiaFunctionTest.CanWrite:
						case AmnesiaFunctionTest.Flush:
						case AmnesiaFunctionTest.Length:
						case AmnesiaFunctionTest.Position:
						case AmnesiaFunctionTest.Seek:
						case AmnesiaFunctionTest.SetLength:
						case AmnesiaFunctionTest.Write:
						case AmnesiaFunctionTest.Read:
							{
								stream = _streamList.GetRandom(random);

								if (stream == null) 
								{
									continue;
								}
								
								break;
							}
						default:
							{
								throw new Exception();
							}
					}

					// Every branch first appends parameters, operation and testCount to the pair's
					// history lists, which the failure report prints.
					switch (function)
					{
						case AmnesiaFunctionTest.FileCtor:
							{
								stream = new AmnesiaTwoStream();
								stream.a = new AmnesiaStream(Path.GetTempFileName());
								stream.b = new MemoryStream();
								stream.id = streamId_next();
								stream.pramaters.Add(new List<object>());
								stream.functions.Add(function);
								stream.tests.Add(testCount);
								_streamList.Add(stream);
								fileNameList.Add(((AmnesiaStream)stream.a).Name);
								break;
							}

						case AmnesiaFunctionTest.Ctor:
							{
								stream = new AmnesiaTwoStream();
								stream.a = new AmnesiaStream();
								stream.b = new MemoryStream();
								stream.id = streamId_next();
								stream.pramaters.Add(new List<object>());
								stream.functions.Add(function);
								stream.tests.Add(testCount);
								_streamList.Add(stream);
								break;
							}

						// Dtor drops the pair from the pool without closing either stream; the
						// temp file name is forgotten but the file is not deleted here.
						case AmnesiaFunctionTest.Dtor:
							{
								string fileName = ((AmnesiaStream)stream.a).Name;
								stream.pramaters.Add(new List<object>());
								stream.functions.Add(function);
								stream.tests.Add(testCount);
								_streamList.Remove(stream);

								if (fileName != "")
								{
									fileNameList.Remove(fileName);
								}
								break;
							}

						case AmnesiaFunctionTest.Close:
							{
								string fileName = ((AmnesiaStream)stream.a).Name;
								stream.pramaters.Add(new List<object>());
								stream.functions.Add(function);
								stream.tests.Add(testCount);
								((AmnesiaStream)stream.a).Close();
								((MemoryStream)stream.b).Close();
								_streamList.Remove(stream);

								if (fileName != "")
								{
									File.Delete(fileName);
									fileNameList.Remove(fileName);
								}
								break;
							}

						case AmnesiaFunctionTest.Seek:
							{
								SeekOrigin origin = (SeekOrigin)random.Next(3);
								long offset = random.Next();

								lock (stream)
								{
									// Modulo needs a non-zero Length. For Length 100, Position 30
									// and raw offset 250, Begin uses 50, Current uses 50 - 30 = 20
									// and End uses -50, all landing on 50. With Length 0 nothing
									// is seeked, but the call is still logged.
									if (((AmnesiaStream)stream.a).Length > 0)
									{
										switch (origin) {
											case SeekOrigin.Begin:
											{
												// Stay in bounds from begin. 
												offset %= ((AmnesiaStream)stream.a).Length;
												break;
											}
										
											case SeekOrigin.Current:
											{
												// Get me from here to the pos that modded from the end of the current possition.
												offset = (offset % ((AmnesiaStream)stream.a).Length) - ((AmnesiaStream)stream.a).Position;
												break;
											}
										
											case SeekOrigin.End:
											{
												offset = -(offset % ((AmnesiaStream)stream.a).Length);
												break;
											}
										}

										stream.pramaters.Add(new List<object>(new object[2] { offset, origin }));
										stream.functions.Add(function);
										stream.tests.Add(testCount);

										if (((AmnesiaStream)stream.a).Seek(offset, origin) != ((MemoryStream)stream.b).Seek(offset, origin)) 
										{
											throw new Exception();
										}

										if (((AmnesiaStream)stream.a).Position != ((MemoryStream)stream.b).Position)
										{
											throw new Exception();
										}
									}
									else 
									{
										// Set the pramaters though we don't want to return a value.
										
										stream.pramaters.Add(new List<object>(new object[] { 0, origin }));
										stream.functions.Add(function);
										stream.tests.Add(testCount);
									}
								}
								break;
							}

						case AmnesiaFunctionTest.CanRead:
							{
								lock (stream)
								{
									stream.pramaters.Add(new List<object>());
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									if (((AmnesiaStream)stream.a).CanRead != stream.b.CanRead)
									{
										throw new Exception();
									}
								}
								break;
							}

						case AmnesiaFunctionTest.CanSeek:
							{
								lock (stream)
								{
									stream.pramaters.Add(new List<object>());
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									if (((AmnesiaStream)stream.a).CanSeek != stream.b.CanSeek)
									{
										throw new Exception();
									}
								}
								break;
							}

						case AmnesiaFunctionTest.CanWrite:
							{
								lock (stream)
								{
									stream.pramaters.Add(new List<object>());
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									if (((AmnesiaStream)stream.a).CanWrite != stream.b.CanWrite)
									{
										throw new Exception();
									}
								}
								break;
							}

						case AmnesiaFunctionTest.Flush:
							{
								lock (stream)
								{
									stream.pramaters.Add(new List<object>());
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									((AmnesiaStream)stream.a).Flush();
									((MemoryStream)stream.b).Flush();

									// Contents are compared every time for this thread's first 100
									// seeds, then about once in 50; Next(50) is only drawn past
									// 100 seeds because of the short-circuit.
									if (seedList.Count <= 100 || random.Next(50) == 0)
									{
										if (!TestStreamContentsMatch(stream))
										{
											DumpStreams(stream);
											throw new Exception();
										}
									}
								}
								break;
							}

						case AmnesiaFunctionTest.Length:
							{
								lock (stream)
								{
									stream.pramaters.Add(new List<object>());
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									if (((AmnesiaStream)stream.a).Length != stream.b.Length)
									{
										throw new Exception();
									}
								}
								break;
							}

						case AmnesiaFunctionTest.Position:
							{
								lock (stream)
								{
									stream.pramaters.Add(new List<object>());
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									if (((AmnesiaStream)stream.a).Position != stream.b.Position)
									{
										throw new Exception();
									}
								}
								break;
							}

						case AmnesiaFunctionTest.SetLength:
							{
								// MemoryStream zero-fills when it grows, which is why zero bytes
								// pass TestBuffersMatch.
								long _length = random.Next(MaxLength);

								lock (stream)
								{
									stream.pramaters.Add(new List<object>(new object[1] { _length }));
									stream.functions.Add(function);
									stream.tests.Add(testCount);
									((AmnesiaStream)stream.a).SetLength(_length);
									((MemoryStream)stream.b).SetLength(_length);
									if (((AmnesiaStream)stream.a).Length != ((MemoryStream)stream.b).Length)
									{
										throw new Exception();
									}

									if (seedList.Count <= 100 || random.Next(50) == 0)
									{
										if (!TestStreamContentsMatch(stream))
										{
											DumpStreams(stream);
											throw new Exception();
										}
									}
								}
								break;
							}

						case AmnesiaFunctionTest.Write:
							{
								// bufferSeed is logged so the exact bytes written can be
								// regenerated with GenerateBuffer.
								int bufferSeed = random.Next();

								int size = random.Next(MaxWriteCount);
								// start is in [0, size) and count in [0, size - start), so for
								// size 10 and start 4, count is 0 to 5; Random.Next(0) returns 0,
								// so size 0 gives an empty write.
								int start = random.Next(size);
								int count = random.Next(size - start);

								byte[] bufferA = GenerateBuffer(size, bufferSeed);

								// A stream sitting at its end is rewound on both sides so the
								// write overwrites from offset 0 instead of appending; only the
								// AmnesiaStream's position is tested.
								lock (stream)
								{
									// If at end reset for ease of use.
									if (((AmnesiaStream)stream.a).Position == ((AmnesiaStream)stream.a).Length)
									{
										((AmnesiaStream)stream.a).Position = 0;
										((MemoryStream)stream.b).Position = 0;
									}

									stream.pramaters.Add(new List<object>(new object[4] { size, start, count, bufferSeed }));
									stream.functions.Add(function);
									stream.tests.Add(testCount);

									((AmnesiaStream)stream.a).Write(bufferA, start, count);
									((MemoryStream)stream.b).Write(bufferA, start, count);

									if (seedList.Count <= 100 || random.Next(50) == 0)
									{
										if (!TestStreamContentsMatch(stream))
										{
											DumpStreams(stream);
											throw new Exception();
										}
									}
								}
								break;
							}

						case AmnesiaFunctionTest.Read:
							{
								int size = random.Next(MaxReadCount);
								int start = random.Next(size);
								int count = random.Next(size - start);

								byte[] bufferA = new byte[size];
								byte[] bufferB = new byte[size];

								lock (stream)
								{
									stream.pramaters.Add(new List<object>(new object[3] { size, start, count }));
									stream.functions.Add(function);
									stream.tests.Add(testCount);

									// The byte counts must agree before the buffers are compared.
									if (((AmnesiaStream)stream.a).Read(bufferA, start, count) != ((MemoryStream)stream.b).Read(bufferB, start, count))
									{
										throw new Exception();
									}

									if (seedList.Count <= 100 || random.Next(50) == 0)
									{
										// Only the requested count is compared; bytes not read
										// stay zero in both fresh buffers.
										if (!TestBuffersMatch(bufferA, bufferB, start, count))
										{
											throw new Exception();
										}
									}
								}
								break;
							}

						default:
							{
								throw new Exception();
							}
					}

					functionPostTest = true;

					switch (function) {
						case AmnesiaFunctionTest.Dtor:
						case AmnesiaFunctionTest.Close:
							{
								stream = null;
								break;
							}

						case AmnesiaFunctionTest.Ctor:
						case AmnesiaFunctionTest.FileCtor:
						case AmnesiaFunctionTest.CanRead:
						case AmnesiaFunctionTest.CanSeek:
						case AmnesiaFunctionTest.CanWrite:
						case AmnesiaFunctionTest.Flush:
						case AmnesiaFunctionTest.Length:
						case AmnesiaFunctionTest.Position:
						case AmnesiaFunctionTest.Seek:
						case AmnesiaFunctionTest.SetLength:
						case AmnesiaFunctionTest.Write:
						case AmnesiaFunctionTest.Read:
						{
							// Write, SetLength and Flush already compared contents under their
							// lock.
							if (function != AmnesiaFunctionTest.Write && function != AmnesiaFunctionTest.SetLength && function != AmnesiaFunctionTest.Flush) {
								if (seedList.Count <= 100 || random.Next(50) == 0) {
									lock (stream) {
										if (!TestStreamContentsMatch(stream)) {
											DumpStreams(stream);
											throw new Exception();
										}
									}
								}
							}

							_streamList.Return(stream);
							stream = null;
							break;
						}

						default:
							{
								throw new Exception();
							}
					}

					// PostTest interrupt.

					streamId = 0;

					// Sweep over all pooled pairs, other threads' included: Get fetches by index
					// until it returns null. When it ends normally, stream2 is null, which the
					// catch block relies on.
					while ((stream2 = _streamList.Get(ref streamId)) != null)
					{
						lock (stream2)
						{
							if (((AmnesiaStream)stream2.a).CanRead != stream2.b.CanRead)
							{
								DumpStreams(stream2);
								throw new Exception();
							}

							if (((AmnesiaStream)stream2.a).CanSeek != stream2.b.CanSeek)
							{
								DumpStreams(stream2);
								throw new Exception();
							}

							if (((AmnesiaStream)stream2.a).CanWrite != stream2.b.CanWrite)
							{
								DumpStreams(stream2);
								throw new Exception();
							}

							if (((AmnesiaStream)stream2.a).Length != stream2.b.Length)
							{
								DumpStreams(stream2);
								throw new Exception();
							}

							if (((AmnesiaStream)stream2.a).Position != stream2.b.Position)
							{
								DumpStreams(stream2);
								throw new Exception();
							}
						}

						_streamList.Return(stream2);
						streamId++;
					}

					// Test has completed succesfully.

					testCount++;
				}
			}
			catch (Exception ex)
			{
				// stream is non-null only when the operation failed before Return; otherwise
				// stream2 is set only if the sweep failed. The report prints stream2's history.
				if (stream != null)
				{
					stream2 = stream;
				}

				string report = "";
				report += "Amnesia Error:" + Environment.NewLine;
				report += Environment.NewLine;
				report += "Thread: \t" + Thread.CurrentThread.ManagedThreadId + Environment.NewLine;
				report += "Time: \t" + DateTime.Now.ToString("yy-MM-dd-hh-mm-ss") + Environment.NewLine;

				report += "Last Seed \t" + randomSeed + Environment.NewLine;
				report += "Seed Count \t" + seedList.Count + Environment.NewLine;
				report += "Test Count \t" + testCount.ToString().PadLeft(3) + Environment.NewLine;
				report += "Testing \t" + function + Environment.NewLine;
				report += "PostTest: \t" + functionPostTest + Environment.NewLine;

				if (stream2 != null)
				{
					report += "Stream Id: \t" + stream2.id.ToString().PadLeft(3) + Environment.NewLine;
				}

				report += Environment.NewLine;

				// One line per logged call of that pair: test index, operation and parameters,
				// e.g. a Write shows size, start, count and bufferSeed.
				report += "Function History: " + Environment.NewLine;
				if (stream2 != null)
				{
					report += "Stream Id: \t" + stream2.id + Environment.NewLine;
					for (int i = 0; i < stream2.functions.Count; i++) {
						report += stream2.tests[i].ToString().PadLeft(3) + " " + stream2.functions[i].ToString().PadRight(10) + " (";
						for (int j = 0; j < stream2.pramaters[i].Count; j++) {
							report += stream2.pramaters[i][j].ToString();
							if (j + 1 < stream2.pramaters[i].Count) {
								report += ", ";
							} 
						}
						report += ");" + Environment.NewLine;
					}
				}
				report += Environment.NewLine;

				report += "Seeds" + Environment.NewLine;
				report += "#".PadLeft(5) + " " + "Seed".PadLeft(16) + " " + "Stream Count".PadLeft(8) + Environment.NewLine;
				for (int i = 0; i < seedList.Count; i++)
				{
					report += i.ToString().PadLeft(5) + " " + seedList[i].ToString().PadLeft(16) + " " + streamCountList[i].ToString().PadLeft(8) + Environment.NewLine;
				}
				report += Environment.NewLine;

				// Snapshot without exception details; it becomes the shared error's message, while
				// the full report goes to console or file.
				string reportOut = report;

				report += "Exception: " + Environment.NewLine;
				// ex is consumed by walking InnerException, so the original is kept for the shared
				// error.
				Exception _ex = ex;
				while (ex != null)
				{
					report += ex.Message + Environment.NewLine;
					report += ex.StackTrace + Environment.NewLine;
					ex = ex.InnerException;
				}
				report += Environment.NewLine;

				// Console mode blocks on ReadLine and leaves error unset; file mode writes a
				// report named with thread id and time, then sets error so all workers and the
				// caller stop.
				if (useConsole)
				{
					Console.WriteLine("");
					Console.WriteLine(report);
					Console.ReadLine();
				}
				else
				{
					File.WriteAllText("Amnesia Test Result " + Thread.CurrentThread.ManagedThreadId + "-" + DateTime.Now.ToString("yy-MM-dd-hh-mm-ss") + ".txt", report);
					error = new Exception(reportOut, _ex);
				}
			}
			finally
			{
				// Closes the AmnesiaStream of every pooled pair, including pairs other threads
				// use, and removes it. streamId is never advanced, so fetching stays at index 0
				// until Get returns null.
				streamId = 0;
				while ((stream = _streamList.Get(ref streamId)) != null)
				{
					string fileName = ((AmnesiaStream)stream.a).Name;
					((AmnesiaStream)stream.a).Close();
					_streamList.Remove(stream);

					if (fileName != "")
					{
						File.Delete(fileName);
						fileNameList.Remove(fileName);
					}
				}

				GC.Collect();

				GC.GetTotalMemory(true);

				// Names still listed belong to this thread's temp files whose pairs another thread
				// removed; each deletion is tried once and failures are ignored.
				foreach (string fileName in fileNameList)
				{
					try
					{
						File.Delete(fileName);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Also rejects any byte other than 0 or 65 to 90 (ASCII A–Z), the only values
		/// GenerateBuffer and zero-filled space produce.
		/// </summary>
		private static bool TestBuffersMatch(byte[] bufferA, byte[] bufferB, int offset, int count)
		{
			for (int i = 0; i < count; i++)
			{
				byte value = bufferA[offset + i];
				if (value != bufferB[offset + i])
				{
					return false; // Not match.
				}

				if (value != 0 && (value < 65 || value > 90)) {

					return false; // Out of correct range.
				}
			}

			return true;
		}

		/// <summary>
		/// Deterministic per seed: 32 letters from 65 + Next(26) repeat, so size 70 holds the
		/// pattern twice plus its first 6 bytes.
		/// </summary>
		private static byte[] GenerateBuffer(int size, int seed)
		{
			byte[] values = new byte[32];
			Random random = new Random(seed);
			for (int i = 0; i < 32; i++)
			{
				values[i] = (byte)(65 + random.Next(26));
			}

			byte[] buffer = new byte[size];
			for (int i = 0; i < size; i++)
			{
				buffer[i] = values[i % 32];
			}

			return buffer;
		}

		private static bool TestStreamContentsMatch(AmnesiaTwoStream streamUsed)
		{
			// The comparison is skipped only when both streams are unreadable.
			if (!((AmnesiaStream)streamUsed.a).CanRead && !streamUsed.b.CanRead)
			{
				// No way to read them, couldn't be comparable.
				return true;
			}

			// Positions are restored on both exits so later Position checks still see the
			// operation's own result.
			long positionA = ((AmnesiaStream)streamUsed.a).Position;
			long positionB = streamUsed.b.Position;

			((AmnesiaStream)streamUsed.a).Position = 0;
			streamUsed.b.Position = 0;

			// Walks the AmnesiaStream's Length; ReadByte returns -1 past the end, which the byte
			// cast turns into 255.
			for (int i = 0; i < ((AmnesiaStream)streamUsed.a).Length; i++)
			{
				byte A = (byte)((AmnesiaStream)streamUsed.a).ReadByte();
				byte B = (byte)streamUsed.b.ReadByte();
				if (A != B)
				{
					((AmnesiaStream)streamUsed.a).Position = positionA;
					streamUsed.b.Position = positionB;
					return false;
				}
			}

			((AmnesiaStream)streamUsed.a).Position = positionA;
			streamUsed.b.Position = positionB;
			return true;
		}

		/// <summary>
		/// Dumps both streams to two fixed files, 128 bytes per line, with letters as is, zero as
		/// '0' (48) and other bytes as '!' (33). Positions are restored afterwards.
		/// </summary>
		private static void DumpStreams(AmnesiaTwoStream streamUsed)
		{
			// OpenOrCreate would otherwise leave the tail of a longer earlier dump in place.
			File.Delete("stream A out.txt");
			File.Delete("stream B out.txt");

			// Unlike TestStreamContentsMatch, this gives up if either stream is unreadable.
			if (!((AmnesiaStream)streamUsed.a).CanRead || !streamUsed.b.CanRead)
			{
				Console.WriteLine("Stream contents could NOT be read and dumped");
				return;
			}

			long positionA = ((AmnesiaStream)streamUsed.a).Position;
			((AmnesiaStream)streamUsed.a).Position = 0;
			FileStream fileA = new FileStream("stream A out.txt", FileMode.OpenOrCreate, FileAccess.Write);
			for (int i = 0; i < ((AmnesiaStream)streamUsed.a).Length; i++)
			{
				if (i > 0 && i % 128 == 0)
				{
					byte[] buffer = Encoding.ASCII.GetBytes(Environment.NewLine);
					foreach (byte b in buffer)
					{
						fileA.WriteByte(b);
					}
				}

				byte A = (byte)((AmnesiaStream)streamUsed.a).ReadByte();
				if (A >= 65 && A <= 90)
				{
					fileA.WriteByte(A);
				}
				else if (A == 0)
				{
					fileA.WriteByte((byte)48);
				}
				else
				{
					fileA.WriteByte((byte)33);
				}
			}

			((AmnesiaStream)streamUsed.a).Position = positionA;
			Console.WriteLine("Stream contents dumped to ");
			Console.WriteLine("'" + fileA.Name + "' ");

			fileA.Close();

			long positionB = streamUsed.b.Position;
			streamUsed.b.Position = 0;
			FileStream fileB = new FileStream("stream B out.txt", FileMode.OpenOrCreate, FileAccess.Write);
			for (int i = 0; i < streamUsed.b.Length; i++)
			{
				if (i > 0 && i % 128 == 0)
				{
					byte[] buffer = Encoding.ASCII.GetBytes(Environment.NewLine);
					foreach (byte b in buffer)
					{
						fileB.WriteByte(b);
					}
				}

				byte B = (byte)streamUsed.b.ReadByte();

				if (B >= 65 && B <= 90)
				{
					fileB.WriteByte(B);
				}
				else if (B == 0)
				{
					fileB.WriteByte((byte)48);
				}
				else
				{
					fileB.WriteByte((byte)33);
				}
			}
			streamUsed.b.Position = positionB;
			Console.WriteLine("'" + fileB.Name + "'");
			fileB.Close();
		}
	}
}
