// Stand-in for Syncfusion.DocIO.DLS.Entity of the paid Syncfusion DocIO package: the base of every
// part of a document; Owner is what holds it, null for a section or a part held by nothing.
namespace Syncfusion.DocIO.DLS
{
    public abstract class Entity : IEntity
    {
        public Entity Owner { get; internal set; }

        /// <summary>
        /// The collection of the owner that holds this entity, so adding it elsewhere moves it.
        /// </summary>
        internal EntityCollection OwnerCollection { get; set; }
    }
}
