/*
 * Defines request and reply shapes for posting notices, plus FileData, a disposable holder for a
 * picked file. NoticeData lists the notice types and the audiences a notice can target. Each
 * audience holds NoticePostData entries whose IsSelected raises a change notification for binding.
 * FileData keeps a path, a name and a byte array, and it opens content through a supplied stream
 * factory. Once disposed, it throws ObjectDisposedException on every member access.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class NoticePostTargetRequest
	{
		public string PostType { get; set; }
		public string PostTypeIds { get; set; }
		public string ForAll { get; set; }
		public bool IsSMS { get; set; }
	}

	public class NoticePostRequest
	{
		public string NoticeTypeId { get; set; }
		public string Subject { get; set; }
		public string Description { get; set; }
		public string SDate { get; set; }
		public string EDate { get; set; } 
		public string Doc { get; set; }
		public string ENoticeId { get; set; }
		public string FileName { get; set; }
		public int ID { get; set; }
		public int TypeId { get; set; }
		public string Sub { get; set; }
		public string Desc { get; set; }
		public int UserID { get; set; }
	}
	
	/// <summary>
	/// A notice as staff manage it: the same fields as a news item.
	/// </summary>
	public class ManageENotice : LatestNewsDetails
	{
	}

	public class NoticePostResponse : BaseResponse
	{
		public List<ManageENotice> Data { get; set; }
	}

	public class NoticeManagementResponses : BaseResponse
	{
		public List<NoticeData> Data { get; set; }
	}

	public class NoticeType
	{
		public string NoticeTypeID { get; set; }
		public string NoticeTypeName { get; set; }
	}

	public class NoticePostData : ViewModelBase
	{
		[JsonIgnore]
		bool _isSelected;

		public string DataID { get; set; }

		public string DataName { get; set; }

		/// <summary>
		/// Kept out of JSON, so the selection is screen state only. The setter raises IsSelected
		/// even when the value does not change.
		/// </summary>
		[JsonIgnore]
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}
	}
	public class NoticePostFor
	{
		public List<NoticePostData> PostData { get; set; }

		public string PostTypeID { get; set; }

		public string PostTypeName { get; set; }
	}

	public class NoticeData
	{
		public List<NoticeType> NoticeType { get; set; }

		public List<NoticePostFor> PostFor { get; set; }

		public string InstanceId { get; set; }
	}


	public class FileData : IDisposable
	{
		private string _fileName;
		private string _filePath;
		private bool _isDisposed;
		private byte[] _dataArray;
		private readonly Action<bool> _dispose;
		/// <summary>
		/// Invoked on every GetStream call; FileData keeps no reference to the stream it returns.
		/// </summary>
		private readonly Func<System.IO.Stream> _streamGetter;

		/// <summary>
		/// Leaves _streamGetter null, so GetStream on such an instance throws
		/// NullReferenceException.
		/// </summary>
		public FileData()
		{
		}

		public FileData
		(
			string filePath,
			string fileName,
			Func<System.IO.Stream> streamGetter,
			Action<bool> dispose = null
		)
		{
			_filePath = filePath;
			_fileName = fileName;
			_dispose = dispose;
			_streamGetter = streamGetter;
		}

		public byte[] DataArray
		{
			get
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);

				return _dataArray;
			}
			set
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);
				_dataArray = value;
			}
		}

		public string FileName
		{
			get
			{

				if (_isDisposed)
					throw new ObjectDisposedException(null);

				return _fileName;
			}
			set
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);
				_fileName = value;
			}
		}

		public string FilePath
		{
			get
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);

				return _filePath;
			}
			set
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);
				_filePath = value;
			}
		}

		public System.IO.Stream GetStream()
		{
			if (_isDisposed)
				throw new ObjectDisposedException(null);

			return _streamGetter();
		}

		/// <summary>
		/// Runs the disposing path and suppresses the finalizer, so the callback gets true exactly
		/// once.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// _isDisposed is set before the callback runs, so a repeated Dispose or a later finalizer
		/// returns at once. The callback receives true from Dispose and false from the finalizer.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_isDisposed)
			{
				return;
			}

			_isDisposed = true;

			if (_dispose != null)
				_dispose(disposing);
		}

		/// <summary>
		/// Runs only when Dispose was never called, and passes false so the callback can tell it
		/// came from finalisation.
		/// </summary>
		~FileData()
		{
			Dispose(false);
		}
	}
}
