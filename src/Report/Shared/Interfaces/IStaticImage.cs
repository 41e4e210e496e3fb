/*
 * Declares an inline image element whose picture is held as a byte array.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IStaticImage : IImage,IInLineElemnt
    {
        byte[] Source { get; set; }
    }
}
