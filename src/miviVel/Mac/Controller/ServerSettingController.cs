/*
 * Lets the user pick a server from a combo box or add a new one, then saves the choice as the
 * default and rebuilds the network client for it. ViewDidLoad fetches the system manager and its
 * server config, which both button handlers then share. InitData fills the combo box from that
 * config, and the add handler calls it again after each attempt. The save handler looks up the
 * chosen entry, makes it the default, persists settings and builds a new client Leaf on a
 * background thread, then raises ServerChanged and closes the window.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using miviVel.Mac.Helpers;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;

namespace miviVel.Mac.Controller
{
	public partial class ServerSettingController : NSViewController
	{
		/// <summary>
		/// Raised when a save click finds no change and when it finishes applying a new server; a
		/// save that throws does not raise it.
		/// </summary>
		public event EventHandler ServerChanged;

		private ISystemManager _systemManager = null;
		private Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.ServerAddressConfig _serverConfig = null;

		private void OnServerChanged()
		{
			ServerChanged?.Invoke(this, EventArgs.Empty);
		}

		#region Constructors

		// Called when created from unmanaged code
		public ServerSettingController(IntPtr handle) : base(handle)
		{
		}

		#endregion

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// Both button handlers use the two fields set here, and InitData reads _serverConfig,
			// so this order must hold.
			_systemManager = AppManager.Instance.GetManager<ISystemManager>();
			_serverConfig = _systemManager.ServerConfig;
			this.InitStyle();
			this.InitData();
		}

		private void InitStyle()
		{
			this.BtnAdd.Title = TranslateHelper.Translate("Add");
			this.BtnAdd.WantsLayer = true;
			this.BtnAdd.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
			this.BtnAdd.Layer.CornerRadius = 5;

			this.BtnSave.Title = TranslateHelper.Translate("Save");
			this.BtnSave.WantsLayer = true;
			this.BtnSave.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
			this.BtnSave.Layer.CornerRadius = 5;

			this.SelectOrAddServerText.StringValue = TranslateHelper.Translate("SelectServer");
			this.ServerDemoText.StringValue = TranslateHelper.Translate("SampleServer");
		}

		private void InitData()
		{
			// Clearing first lets InitData run again after an add without duplicating entries; if
			// ServerUrls is null or empty, the box stays empty and nothing is selected.
			this.ServerComboBox.RemoveAll();
			if (_serverConfig.ServerUrls != null && _serverConfig.ServerUrls.Any())
			{
				foreach (var item in _serverConfig.ServerUrls.Where(t => !t.IsCustomServer))
				{
					this.ServerComboBox.Add(new NSString(TranslateHelper.Translate(item.ServerName)));
				}
				// Custom servers keep their raw names and come after the built-in ones in reverse
				// stored order, so stored custom entries A, B show as B, A.
				foreach (var item in _serverConfig.ServerUrls.Where(t => t.IsCustomServer).Reverse())
				{
					this.ServerComboBox.Add(new NSString(item.ServerName));
				}
				// Selection matches on displayed text, so the default's name is translated the
				// same way as the built-in entries above.
				this.ServerComboBox.Select(new NSString(TranslateHelper.Translate(_serverConfig.DedaultServerUrl.ServerName)));
			}
		}

		#region Properties

		public override NSObject RepresentedObject
		{
			get
			{
				return base.RepresentedObject;
			}
			set
			{
				base.RepresentedObject = value;
			}
		}

		#endregion

		async partial void OnBtnAddClick(NSButton sender)
		{
			try
			{
				// Only spaces are rejected here; other format problems come back from
				// AddServerAddress as WrongFormat.
				string newServer = this.ServerText.StringValue;
				if (newServer.Contains(" "))
				{
					MacHelper.AlertWithTranslate("InvalidServer");
					return;
				}

				sender.Enabled = false;
				// The call runs off the main thread because it can end in ConnectFailed, so it may
				// involve a connection attempt, and the UI stays responsive meanwhile.
				var result = await Task.Run(() =>
				{
					return _serverConfig.AddServerAddress(newServer);
				});

				// The list is rebuilt whatever the result, which resets the selection to the
				// default before the Success case selects the new entry.
				InitData();

				sender.Enabled = true;
				switch (result)
				{
					case AddServerResult.Exist:
						MacHelper.AlertWithTranslate("ServerExist");
						break;
					case AddServerResult.WrongFormat:
						MacHelper.AlertWithTranslate("CheckServerAddress");
						break;
					case AddServerResult.Success:
						this.ServerComboBox.Select(new NSString(TranslateHelper.Translate(newServer)));
						this.ServerText.StringValue = string.Empty;
						break;
					case AddServerResult.ConnectFailed:
						MacHelper.AlertWithTranslate("ConnectServerFailed");
						break;
				}
			}
			catch (Exception ex)
			{
				Logger.WriteLineInfo($"add server failed {ex}");
			}
			finally
			{
				// Also re-enables the button when an exception was caught and logged.
				sender.Enabled = true;
			}
		}

		async partial void OnBtnSaveClick(NSButton sender)
		{
			try
			{
				// Matching either the raw or the translated name covers both forms shown in the
				// box: translated built-in names and raw custom names.
				var selectedValue = this.ServerComboBox.SelectedValue?.ToString();
				var selectedServer = _serverConfig.ServerUrls?.FirstOrDefault(t => t.ServerName == selectedValue || TranslateHelper.Translate(t.ServerName) == selectedValue);
				// This is a reference comparison; a selection that matches nothing is no change either.
				if (selectedServer == null || selectedServer == _serverConfig.DedaultServerUrl)
				{
					MacHelper.AlertWithTranslate("ServerHasNoChange");
					this.OnServerChanged();
					return;
				}

				sender.Enabled = false;
				await Task.Run(() =>
				{
					// ServerAddress and Port are read after the default is changed and saved, so
					// the new Leaf is built from whatever they report at that point.
					_serverConfig.DedaultServerUrl = selectedServer;
					_systemManager.SaveUserCommonSetting();
					var client = AppManager.Instance.GetManager<IvCloudClientManager>();
					var config = new Alsaren.IUS.Common.Network.Tcp.TcpCreator(_systemManager.ServerAddress, _systemManager.Port);
					client.Leaf = new Alsaren.IUS.Common.Network.Leaf.ClientLeaf(new Alsaren.IUS.Common.Network.Leaf.LeafIdContext(), Alsaren.IUS.Common.Network.Leaf.LeafMode.Dual, config);
				});

				sender.Enabled = true;
				this.OnServerChanged();
				// The window closes only here; the no-change path returns early and leaves it
				// open.
				this.View.Window.Close();

			}
			catch (Exception ex)
			{
				Logger.WriteLineInfo($"Save server setting failed {ex}");
			}
			finally
			{
				sender.Enabled = true;
			}
		}

		partial void OnServerSelected(NSComboBox sender)
		{
		}
	}
}
