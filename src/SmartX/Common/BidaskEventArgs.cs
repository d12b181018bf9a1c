/*
 * Event data for bid/ask table actions. One type carries a moved item and its target, each with an
 * integer id; the other carries one target item and its id. Values are set only in the
 * constructors and exposed read-only.
 */
using System;
using SmartX.Controls.TableControl;

namespace SmartX.Common
{
    public class BidaskMoveEventArgs : EventArgs
    {
        private readonly BidAskToDisplay movedItem;
        private readonly int movedItemId;
        private readonly BidAskToDisplay targetItem;
        private readonly int targetItemId;

        public BidaskMoveEventArgs(BidAskToDisplay movedItem, BidAskToDisplay targetItem, int movedItemId, int targetItemId)
        {
            this.movedItem = movedItem;
            this.targetItem = targetItem;

            this.movedItemId = movedItemId;
            this.targetItemId = targetItemId;
        }

        public BidAskToDisplay MovedItem
        {
            get { return movedItem; }
        }
        public BidAskToDisplay TargetItem
        {
            get { return targetItem; }
        }
        public int TargetItemId
        {
            get { return targetItemId; }
        }
        public int MovedItemId
        {
            get { return movedItemId; }
        }
    }

    public class BidaskClickEventArgs : EventArgs
    {
        private readonly BidAskToDisplay target;
        private readonly int targetId;

        /// <summary>
        /// When the caller passes no id, targetItemId is -1, so handlers see the same value for an
        /// omitted id and for an explicit -1.
        /// </summary>
        public BidaskClickEventArgs(BidAskToDisplay target, int targetItemId = -1)
        {
            this.targetId = targetItemId;
            this.target = target;
        }

        public BidAskToDisplay Target { get { return target; } }
        public int TargetId { get { return targetId; } }
    }
}
