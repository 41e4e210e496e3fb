/*
 * Declares a member-free interface, so implementing it adds nothing a type must provide.
 */
namespace Alsaren.miviVel.Common.Storage
{
    public interface IUploadStorageFileInfo
    {
    }
}
