/*
 * Platform service that lets the user pick a file and returns it asynchronously.
 */
using System.Threading.Tasks;
using Cydanor.Business;

namespace Cydanor
{
    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }
}
