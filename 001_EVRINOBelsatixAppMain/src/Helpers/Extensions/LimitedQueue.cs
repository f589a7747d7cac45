/*
 * Queue with a size cap: Enqueue drops items from the front until Count is below Limit, then adds,
 * so only the newest Limit items remain.
 */
namespace EVRINO.Belsatix.App.Main.Helpers.Extensions
{
    public class LimitedQueue<T> : Queue<T>
    {
        public int Limit { get; set; }
        public LimitedQueue(int Limit) : base(Limit)
        {
            this.Limit = Limit;
        }

        /// <summary>
        /// Because this is declared new rather than override, calling Enqueue through a plain
        /// Queue&lt;T&gt; reference skips the cap.
        /// </summary>
        public new void Enqueue(T item)
        {
            while (Count >= Limit)
            {
                Dequeue();
            }
            base.Enqueue(item);
        }
    }
}
