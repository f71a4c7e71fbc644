namespace BestHTTP.Decompression.Zlib
{
    // block not completed, need more input or more output
    internal enum BlockState
    {
        /// <summary>
        /// Implicit ordinals follow the listed order, so reordering members changes their values.
        /// </summary>
        NeedMore,
        
        // block flush performed
        BlockDone,
        
        // finish started, need only more output at next deflate
        FinishStarted,
        
        // finish done, accept no more input or output
        FinishDone
    }
}
