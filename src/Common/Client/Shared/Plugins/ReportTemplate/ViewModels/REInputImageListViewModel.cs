/*
 * Mirrors the file images of an image-list element value into the Images collection, keying each
 * item by a resolved name. With an element value, it loads the current images and subscribes to
 * the report manager's ReportData.DataUpdated to refresh bytes. Additions and removals in the
 * value are applied through OnImageListValueChanged. Disposal unsubscribes, under the same null
 * check used when subscribing.
 */
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.ReportTemplate.ViewModels
{
	public class REInputImageListViewModel : InputImageListViewModel
	{
		private readonly ImageListElementValue _elementValue;
		private readonly ReportData _reportData;

		public REInputImageListViewModel(InputImageList element, ImageListElementValue elementValue) : base(element, elementValue) 
		{
			IsElementTagRequired = true;
			_elementValue = elementValue;

			if (_elementValue != null)
			{
				// Initialize reads _elementValue, so it runs only after that field is assigned.
				Initialize();
				
				var newReportManager = AppManager.Instance.GetManager<INewReportManager>();
				_reportData = newReportManager.ReportData;
				_reportData.DataUpdated += OnReportDataUpdated;	
			}
		}

		private void OnReportDataUpdated(object sender, System.EventArgs e)
		{
			if (_elementValue == null)
			{
				return;
			}

			// Only the bytes of items already in Images are refreshed; images without a matching
			// item are not added here.
			foreach (var imageValue in _elementValue.Value.OfType<FileImageValue>()) 
			{
				var imageName = GetImageName(imageValue);
				var item = Images.FirstOrDefault(i => i.Name == imageName);
				if (item != null)
				{
					item.ImageBytes = imageValue.ImageBuffer?.GetBytes();
				}
			}
		}

		protected override void OnImageListValueChanged(object sender, CollectionChangedArgs<IImageElementValue> e)
		{
			AddImageInfos(e.AddedItems.OfType<FileImageValue>());
			
			// Each removed value drops only the first item with the same resolved name.
			foreach (var remove in e.RemovedItems.OfType<FileImageValue>())
			{
				var imageName = GetImageName(remove);
				var item = Images.FirstOrDefault(i => i.Name == imageName);
				if (item != null)
				{
					Images.Remove(item);
				}
			}
		}

		protected override void DoDispose()
		{
			base.DoDispose();

			if (_elementValue != null)
			{
				// The guard matches the subscription condition in the constructor, so _reportData
				// is set whenever this runs.
				_reportData.DataUpdated -= OnReportDataUpdated;	
			}
		}

		protected override void Initialize()
		{
			if (_elementValue == null)
			{
				return;
			}
			
			AddImageInfos(_elementValue.Value.OfType<FileImageValue>());
		}

		/// <summary>
		/// The name comes from ExamDataId, then from the ImageMappingManager lookup of the file
		/// value, then from the raw value. Adding, refreshing and removing all use this order, so
		/// items match only when it is the same each time.
		/// </summary>
		private string GetImageName(FileImageValue imageValue)
		{
			var imageName = imageValue.ExamDataId;
			
			if (string.IsNullOrEmpty(imageName))
			{
				imageName = ImageMappingManager.GetImageName(imageValue.Value);
			}
			
			if (string.IsNullOrEmpty(imageName))
			{
				imageName = imageValue.Value;
			}
			
			return imageName;
		}
		
		private void AddImageInfos(System.Collections.Generic.IEnumerable<FileImageValue> imageValues)
		{
			foreach (var fileImageValue in imageValues)
			{
				var imageName = GetImageName(fileImageValue);
				
				Images.Add(new ImageItemViewModel
				{
					Name = imageName,
					ImageBytes = fileImageValue.ImageBuffer?.GetBytes()
				});
			}
		}
	}
}
