/*
 * Checks whether a document entity lies inside a header or footer. The loop walks up the Owner
 * chain and returns true at the first HeaderFooter ancestor, or false when an owner is null, which
 * means the root was reached.
 */
using Syncfusion.DocIO.DLS;

namespace miviVel.ReportGenerator.Shared
{
    public static class EntityHelper
    {
        public static bool IsInHeader(this IEntity entity)
        {
            while (true)
            {
                switch (entity.Owner)
                {
                    case HeaderFooter _:
                        return true;
                    case null:
                        return false;
                }
                entity = entity.Owner;
            }
        }
    }
}
