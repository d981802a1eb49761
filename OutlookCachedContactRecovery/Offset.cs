/*
 * Holds a pair of integer positions, start and end, created zeroed or copied from another pair.
 */
namespace OutlookCachedContactRecovery
{
    public class Offset
    {
        public int startOffset;
        public int endOffset;
        public Offset()
        {
            this.startOffset = 0;
            this.endOffset = 0;
        }
        /// <summary>
        /// A null argument throws NullReferenceException.
        /// </summary>
        public Offset(Offset offset)
        {
            this.startOffset = offset.startOffset;
            this.endOffset = offset.endOffset;
        }
    }
}
