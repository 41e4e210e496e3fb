using Foundation;

namespace miviVel.Mac.Controller
{
	[Register("ServerSettingController")]
	partial class ServerSettingController
	{
		[Outlet]
		AppKit.NSButton BtnAdd { get; set; }

		[Outlet]
		AppKit.NSButton BtnSave { get; set; }

		[Outlet]
		AppKit.NSTextField SelectOrAddServerText { get; set; }

		[Outlet]
		AppKit.NSComboBox ServerComboBox { get; set; }

		[Outlet]
		AppKit.NSTextField ServerDemoText { get; set; }

		[Outlet]
		AppKit.NSTextField ServerText { get; set; }

		[Action("OnBtnAddClick:")]
		partial void OnBtnAddClick(AppKit.NSButton sender);

		[Action("OnBtnSaveClick:")]
		partial void OnBtnSaveClick(AppKit.NSButton sender);

		[Action("OnServerSelected:")]
		partial void OnServerSelected(AppKit.NSComboBox sender);

		void ReleaseDesignerOutlets()
		{
			if (BtnAdd != null)
			{
				BtnAdd.Dispose();
				BtnAdd = null;
			}

			if (BtnSave != null)
			{
				BtnSave.Dispose();
				BtnSave = null;
			}

			if (ServerComboBox != null)
			{
				ServerComboBox.Dispose();
				ServerComboBox = null;
			}

			if (ServerText != null)
			{
				ServerText.Dispose();
				ServerText = null;
			}

			if (SelectOrAddServerText != null)
			{
				SelectOrAddServerText.Dispose();
				SelectOrAddServerText = null;
			}

			if (ServerDemoText != null)
			{
				ServerDemoText.Dispose();
				ServerDemoText = null;
			}
		}
	}
}
