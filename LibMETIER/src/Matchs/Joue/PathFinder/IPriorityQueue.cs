namespace LibMETIER.Matchs.Joue.PathFinder
{
    /// <summary>
    /// Interface for the enqueueable priority queue needed for neighbourg exploration
    /// </summary>
    /// <typeparam name="T">Type of neighbourg</typeparam>
    public interface IPriorityQueue<T>
    {
        /// <summary>
        /// Push the neighbourg in the queue
        /// </summary>
        /// <param name="item">Neighbourg to enqueue in queue</param>
        /// <returns>Return the new 1-based count</returns>
        int Push(T item);

        /// <summary>
        /// Pop the first item in order of priority
        /// </summary>
        /// <returns>Return the element in TOP of queue</returns>
        T Pop();

        /// <summary>
        /// Peek the first item in order of priority
        /// </summary>
        /// <returns>Return the element in TOP of queue</returns>
        T Peek();

        /// <summary>
        /// Renew the position of the item at the specified index
        /// </summary>
        /// <param name="i">The index of the item to renew in the queue</param>
        void Update(int i);
    }
}
