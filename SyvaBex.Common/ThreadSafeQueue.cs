 /*
  * Wraps a Queue<T> so that several threads can add and take items. Every access is guarded by a
  * Monitor lock on the inner queue, which is retried for about timeout milliseconds. Enqueue runs
  * on the caller or, when async is true, through BeginInvoke on a pool thread without reporting
  * the outcome. Dequeue always runs through BeginInvoke and spins until it completes. When the
  * lock can't be taken in time, an enqueued item is dropped and Dequeue returns null, the same as
  * for an empty queue.
  */
 using System;
 using System.Collections.Generic;
 using System.Threading;

 namespace SyvaBex.Common
 {
     /// <summary>
     /// The class constraint lets null stand for no item.
     /// </summary>
     public class ThreadSafeQueue<T> where T : class
     {
         private delegate void EnqueueDelegate(T t);
         private delegate T DequeueDelegate();
         private Queue<T> queue = new Queue<T>();
         private int timeout = 2000;

         private void EnqueueFunction(T t)
         {
             if (AcquireLock())
             {
                 try
                 {
                     queue.Enqueue(t);
                 }
                 finally
                 {
                     ReleaseLock();
                 }
             }
         }

         private T DequeueFunction()
         {
             if (AcquireLock())
             {
                 try
                 {
                     if (queue.Count > 0)
                         return queue.Dequeue();
                     return null;
                 }
                 finally
                 {
                     ReleaseLock();
                 }
             }

             return null;
         }
        
         private bool AcquireLock()
         {
             try
             {
                 // With the 2000 ms timeout this makes 200 attempts of up to 10 ms each, yielding
                 // between them, so the wait is roughly two seconds.
                 int retries = timeout / 10;

                 while (retries-- > 0)
                 {
                    if (Monitor.TryEnter(queue, 10))
                         return true;
                     Thread.Sleep(0);
                 }
                 return false;
             }
             catch
             {
                 return false;
             }
         }

         private void ReleaseLock()
         {
             try
             {
                 Monitor.Exit(queue);
             }
             catch
             {
             }
         }
        
         public ThreadSafeQueue()
         {
         }
        
         public void Enqueue(T t, bool async)
         {
             EnqueueDelegate d = new EnqueueDelegate(EnqueueFunction);
             if (async)
                 d.BeginInvoke(t, null, null);
             else
                 d.Invoke(t);
         }

         public T Dequeue()
         {
             DequeueDelegate d = new DequeueDelegate(DequeueFunction);
             IAsyncResult result = d.BeginInvoke(null, null);
             while (!result.IsCompleted)
                 Thread.Sleep(0);

             return d.EndInvoke(result);
         }       
     }
 }
