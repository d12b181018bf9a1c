/*
 * A portfolio group that behaves like PortfolioGroup except that portfolioMode reports MODE_REPO
 * instead of MODE_STANDARD.
 */
using jelly;

namespace PelteTra
{
    internal class PortfolioRepoGroup : PortfolioGroup
    {
        public unsafe PortfolioRepoGroup(Connection connection, JellyQueuedInstance* jellyInstance, Connection.eFlags flags)
          : base(connection, jellyInstance, flags)
        {
        }

        public override PortfolioGroup.ePortfolioMode portfolioMode()
        {
            return PortfolioGroup.ePortfolioMode.MODE_REPO;
        }
    }
}
