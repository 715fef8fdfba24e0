/*
 * Presents notice post types in a picker and, for the chosen type, a list of targets the user can
 * tick before submitting a notice. Post types come from the session at construction, and the
 * constructor's LoadData fills the picker text and selects index 0. Setting
 * SelectedNoticePostForIndex resolves the chosen post type and rebinds the target list, whose
 * setter toggles IsVisible. SubmitCommand checks connectivity and selection, builds a
 * NoticePostTargetRequest from the selected type, target IDs and IsSms, sends it through the user
 * repository, and shows the server's first message.
 */
using Cydanor.Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
  public class NoticePostForViewModel : ViewModelBase
  {
    private ObservableCollection<NoticePostData> noticePostDataList;

    /// <summary>
    /// As a field initializer this runs before the constructor body, so LoadData can read it; it
    /// reads Session.Instance.NoticeDataInfo at construction time.
    /// </summary>
    private ObservableCollection<NoticePostFor> noticePostForList = Logger.ToObservableCollection<NoticePostFor>(Session.Instance.NoticeDataInfo.PostFor);

    private ObservableCollection<string> listNoticePostForString;

    private NoticePostFor selectedNoticePostFor;

    /// <summary>
    /// -1 means no post type is selected; LoadData replaces it with 0.
    /// </summary>
    private int selectedNoticePostForIndex = -1;

    private bool isVisible;

    private bool _isSms;

    public ObservableCollection<NoticePostData> NoticePostDataList
    {
      get
      {
        return this.noticePostDataList;
      }
      set
      {
        this.noticePostDataList = value;
        // IsVisible is true only for a non-null, non-empty target list, so a post type with no
        // targets hides the list.
        if (this.noticePostDataList != null && this.noticePostDataList.Any<NoticePostData>())
          this.IsVisible = true;
        else
          this.IsVisible = false;
        this.OnPropertyChanged(nameof (NoticePostDataList));
      }
    }

    public ObservableCollection<NoticePostFor> NoticePostForList
    {
      get
      {
        return this.noticePostForList;
      }
      set
      {
        this.noticePostForList = value;
        this.OnPropertyChanged(nameof (NoticePostForList));
      }
    }

    public ObservableCollection<string> ListNoticePostForString
    {
      get
      {
        return this.listNoticePostForString;
      }
      set
      {
        this.listNoticePostForString = value;
        this.OnPropertyChanged(nameof (ListNoticePostForString));
      }
    }

    public NoticePostFor SelectedNoticePostFor
    {
      get
      {
        return this.selectedNoticePostFor;
      }
      set
      {
        this.selectedNoticePostFor = value;
        this.OnPropertyChanged(nameof (SelectedNoticePostFor));
      }
    }

    public int SelectedNoticePostForIndex
    {
      get
      {
        return this.selectedNoticePostForIndex;
      }
      set
      {
        this.selectedNoticePostForIndex = value;
        // A negative index or a null or empty type list clears the selection instead of indexing.
        if (this.selectedNoticePostForIndex > -1 && this.NoticePostForList != null && this.NoticePostForList.Any<NoticePostFor>())
          this.SelectedNoticePostFor = this.NoticePostForList.ElementAt<NoticePostFor>(this.selectedNoticePostForIndex);
        else
          this.SelectedNoticePostFor = null;
        // Runs on every set, even with an unchanged index, so the target list and its IsSelected
        // ticks are rebuilt from the selected type's PostData.
        this.BindRoleBasedData();
        this.OnPropertyChanged(nameof (SelectedNoticePostForIndex));
      }
    }

    public bool IsVisible
    {
      get
      {
        return this.isVisible;
      }
      set
      {
        this.isVisible = value;
        this.OnPropertyChanged(nameof (IsVisible));
      }
    }

    public bool IsSms
    {
      get
      {
        return this._isSms;
      }
      set
      {
        this._isSms = value;
        this.OnPropertyChanged(nameof (IsSms));
      }
    }

    public NoticePostForViewModel()
    {
      this.TitleName = "Notice";
      this.LoadData();
    }

    private void LoadData()
    {
      // Picker strings keep the order of NoticePostForList, so a picker index maps directly to an
      // element of that list.
      this.ListNoticePostForString = Logger.ToObservableCollection<string>(this.NoticePostForList.Select<NoticePostFor, string>((Func<NoticePostFor, string>) (x => x.PostTypeName)));
      // Assigning through the property rather than the field selects the first type and binds its
      // targets.
      this.SelectedNoticePostForIndex = 0;
    }

    private void BindRoleBasedData()
    {
      try
      {
        // Any exception while building the list is swallowed, leaving NoticePostDataList as it
        // was.
        if (this.SelectedNoticePostFor != null)
          this.NoticePostDataList = Logger.ToObservableCollection<NoticePostData>(this.SelectedNoticePostFor.PostData);
        else
          this.NoticePostDataList = null;
      }
      catch (Exception)
      {
      }
    }

    private Command _submitCommand;

    public Command SubmitCommand
    {
      get
      {
        // Created once on first access and reused; the command's lambda discards the bool that
        // SubmitCommandExecute returns.
        return this._submitCommand ?? (this._submitCommand = new Command(async () => await this.SubmitCommandExecute()));
      }
    }

    /// <summary>
    /// Returns true only when the server reports success with at least one ManageENotice; being
    /// offline, having no ticked target, a null or failed response, and any exception all give
    /// false.
    /// </summary>
    public async Task<bool> SubmitCommandExecute()
    {
      try
      {
        if (!NetworkProvider.IsAvailable())
        {
          await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
        }
        else
        {
          // A ticked target is required only when targets exist; a null or empty list goes on to
          // post for all.
          if (this.NoticePostDataList != null && this.NoticePostDataList.Any<NoticePostData>())
          {
            if (!this.NoticePostDataList.Any<NoticePostData>(x => x.IsSelected))
            {
              await Utilities.ShowOkAlertAsync("Please select a notice target.");
              return false;
            }
          }
          ProgressDialog.ShowProgress("Loading...");
          NoticePostTargetRequest noticePostTargetRequest = new NoticePostTargetRequest();
          noticePostTargetRequest.PostType = this.SelectedNoticePostFor.PostTypeID;
          // ForAll is sent as the string "True" or "False", not as a bool.
          if (this.NoticePostDataList == null || !this.NoticePostDataList.Any<NoticePostData>())
            noticePostTargetRequest.ForAll = "True";
          else
            noticePostTargetRequest.ForAll = "False";
          noticePostTargetRequest.IsSMS = this.IsSms;
          string str = string.Empty;
          // When the recipient list is null the loop is skipped and no IDs are collected.
          if (this.NoticePostDataList != null)
          foreach (NoticePostData noticePostData in this.NoticePostDataList)
          {
            if (noticePostData.IsSelected)
            {
              str = str + noticePostData.DataID + ",";
            }
          }
          // Example: ticked DataIDs 4 and 9 build "4,9," and trimming yields "4,9"; with nothing
          // ticked the result is empty.
          noticePostTargetRequest.PostTypeIds = str.Trim(',');
          NoticePostResponse noticePostResponse = await RepositoryInitiator<IUserRepository>.Instance.PostNoticeForTarget(noticePostTargetRequest);
          if (noticePostResponse != null)
          {
            ProgressDialog.HideProgress();
            if (noticePostResponse.Status == (int)ResponseStatus.Success && noticePostResponse.Data != null && noticePostResponse.Data.Any<ManageENotice>())
            {
              Session.Instance.ENoticeID = string.Empty;
              ManageENotice manageENotice = noticePostResponse.Data.FirstOrDefault<ManageENotice>();
              // Only the first returned notice's Description is shown.
              await Utilities.ShowOkAlertAsync(manageENotice.Description);
              return true;
            }
          }
          else
            ProgressDialog.HideProgress();
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        // Hides the progress dialog on every path, including after an exception or an early
        // return.
        ProgressDialog.HideProgress();
      }
      return false;
    }
  }
}
