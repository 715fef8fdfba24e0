/*
 * Declares saving a file from a URL as awaitable Tasks. One overload takes only the address; the
 * rest also take a file name, an extension and a view model. Each of nine view model types has its
 * own overload, so an implementation receives that screen's own type.
 */
using System;
using System.Threading.Tasks;

namespace Cydanor
{
    /// <summary>
    /// Downloads a document and opens it. The overloads that take a view model report the
    /// progress to it; the plain one raises OnDownloadChanged.
    /// </summary>
    public interface IDownloadDocument
    {
        /// <summary>
        /// The interface itself does not tie this event to any one overload.
        /// </summary>
        event EventHandler OnDownloadChanged;
        Task SavePictureToDisk(string url);
        /// <summary>
        /// These overloads differ only in their last parameter's type. A bare null there matches
        /// all nine and does not compile without a cast.
        /// </summary>
        Task SavePictureToDisk(string url, string filename, string extention, ECirularsDetailViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, LatestNewsDetailViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, NoticeCreateViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, CommonWebViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, SubjectHomeworkViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, QuestionBankModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, NotesViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, StudentPaymentAdviceViewModel viewmodel);
        Task SavePictureToDisk(string url, string filename, string extention, StudentReportCardViewModel viewmodel);
    }
}
