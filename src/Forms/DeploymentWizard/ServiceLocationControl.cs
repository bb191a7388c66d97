/*
 * Lets a user enter a web service location as a host-and-path text box plus a numeric port box,
 * and combines them into an https address exposed as ServiceLocation, whose setter splits an
 * address back into the two boxes. Validation first checks syntax, then, when asked to contact the
 * service, pings the service named by WebServiceFileName and checks its version through Helper.
 * Network and other exceptions are handed to Helper and turn into a false result. IsFromWizard
 * decides whether the public validation contacts the service: in wizard mode a "continue" checkbox
 * must stay unchecked for the contact to happen.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Net;

using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.CommonUI.Helpers;
using Obrotro.PasswordManager.Admin.Utilities;
using Obrotro.PasswordManager.Service.Proxy;
using Obrotro.PasswordManager.Service.Proxy.Provisioning;

namespace Obrotro.PasswordManager.UI.Forms.DeploymentWizard
{
	public class ServiceLocationControl : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		internal TextBox tbURL;
		private Button btnValidate;
		private TextBox tbPort;
		private Label labelURL;
		private Label labelPort;
		private CheckBox cbContinue;
		
		private readonly string DefaultUrl;
		private readonly string DefaultPort;
		private string webServiceFileName;

		public ServiceLocationControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Empty until a caller sets it; while empty, PingService calls no service.
			WebServiceFileName = String.Empty;
			
			// Load the default URL and Port values into member varaibles
			ResourceManager resources = new ResourceManager(typeof(ServiceLocationControl));
			// Kept so that SetFocus can tell an untouched URL box and so that bad or unspecified
			// input can reset the boxes to these values.
			DefaultUrl = resources.GetString("tbURL.Text");
			DefaultPort = resources.GetString("tbPort.Text");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceLocationControl));
			this.btnValidate = new System.Windows.Forms.Button();
			this.cbContinue = new System.Windows.Forms.CheckBox();
			this.labelPort = new System.Windows.Forms.Label();
			this.labelURL = new System.Windows.Forms.Label();
			this.tbPort = new System.Windows.Forms.TextBox();
			this.tbURL = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnValidate
			// 
			resources.ApplyResources(this.btnValidate, "btnValidate");
			this.btnValidate.Name = "btnValidate";
			this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
			// 
			// cbContinue
			// 
			resources.ApplyResources(this.cbContinue, "cbContinue");
			this.cbContinue.Name = "cbContinue";
			// 
			// labelPort
			// 
			resources.ApplyResources(this.labelPort, "labelPort");
			this.labelPort.Name = "labelPort";
			// 
			// labelURL
			// 
			resources.ApplyResources(this.labelURL, "labelURL");
			this.labelURL.Name = "labelURL";
			// 
			// tbPort
			// 
			resources.ApplyResources(this.tbPort, "tbPort");
			this.tbPort.Name = "tbPort";
			this.tbPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPort_KeyPress);
			// 
			// tbURL
			// 
			resources.ApplyResources(this.tbURL, "tbURL");
			this.tbURL.Name = "tbURL";
			this.tbURL.Enter += new System.EventHandler(this.tbURL_Enter);
			// 
			// ServiceLocationControl
			// 
			this.Controls.Add(this.btnValidate);
			this.Controls.Add(this.tbURL);
			this.Controls.Add(this.tbPort);
			this.Controls.Add(this.labelURL);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.cbContinue);
			this.Name = "ServiceLocationControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnValidate_Click(object sender, System.EventArgs e)
		{
			// The button always contacts the service and runs outside wizard mode, whatever the
			// checkbox says.
			if (ValidateServiceLocation(true, false))
			{
				Display.Information("Deployment_ServiceValidation_Success");
			}
		}
		
		private void tbPort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only allow the following characters to printed in the tbPort textbox
			//  Backspace or digits 0-9
			if (e.KeyChar != (char)8 && !Char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Validate the service address
		/// This one works off of the URL property
		/// </summary>
		public bool ValidateServiceLocation(bool isWizard)
		{
			// In wizard mode with the checkbox unchecked, or outside wizard mode, this resolves to
			// a syntax-only or full check accordingly; see ValidationNeeded.
			return ValidateServiceLocation(ValidationNeeded, isWizard);
		}

		private bool ValidateServiceLocation(bool contactService, bool isWizard)
		{
			try
			{
				Log.Trace("Validating service address.  URL=https://{0}/{1}. ContactService={2}", URL, WebServiceFileName, contactService);

				if (!ValidateServiceLocationSyntax())
				{
					return false;
				}

				if (contactService && !PingService())
				{
					return false;
				}

                bool needsVersionChecking = contactService;
                // This service skips the version check even after a successful ping.
                if (needsVersionChecking && WebServiceFileName == "SyncPointSvc.asmx")
                {
                    Log.Trace("Bypassing service version check for Account Association");
                    needsVersionChecking = false;
                }

				if (needsVersionChecking && !Helper.CheckServiceVersionWithPrompt(ServiceLocation, isWizard))
				{
					return false;
				}
			}
			catch (WebException ex)
			{
				Helper.ProcessWebException(ex);
				return false;
			}
			catch (Exception ex)
			{
				Helper.ProcessGeneralException(ex);
				return false;
			}

			Log.Trace("Service address is valid.");

			return true;
		}

		private bool ValidateServiceLocationSyntax()
		{
			Log.Trace("Validating service address URL syntax...");

			if (URL.Length == 0)
			{
				Display.Error("TKR_StringParsingError");
				this.SetFocus();
				return false;
			}

			// The Port getter returns -1 for empty, non-numeric or out-of-range text, so this one
			// test covers all of those cases.
			if (Port < 0)
			{
				Display.Error("Deployment.LicenseServerAndPort.PortInvalidSyntax");
				tbPort.Text = DefaultPort;
				tbPort.Focus();
				return false;
			}

			Log.Trace("Service address URL syntax is valid.");

			return true;
		}
		
		public void SetFocus()
		{
			// Only an unedited default URL is acted on: the text before the first slash (the host)
			// is selected so typing replaces it. With no slash, or a slash at position 0, nothing
			// is selected and focus is not moved.
			if( tbURL.Enabled && tbURL.Text == DefaultUrl )
			{
				int index=tbURL.Text.IndexOf("/");
				if( index > 0 )
				{
					tbURL.SelectionStart = 0;
					tbURL.SelectionLength = index;
					tbURL.Focus();
				}
			}
		}
		
		private bool PingService()
		{
			// Nothing below sets this to false; a failed Ping shows up as an exception that the
			// calling ValidateServiceLocation catches.
			bool returnCode = true;
			string url = this.ServiceLocation + WebServiceFileName;
			Log.Trace("Pinging service at {0}", url);

			if (url.Length > 0)
			{
				try
				{
					// tell user we might be some time
					Cursor.Current = Cursors.WaitCursor;
					switch (WebServiceFileName)
					{
						case "ProvisionSvc.asmx":
							{
								ProvisionSvc syncPointSvc = new ProvisionSvc(url);
								syncPointSvc.PreAuthenticate = false;
								syncPointSvc.Ping();
							}
							break;
						case "EnrollmentSvc.asmx":
							{
								EnrollmentSvc syncPointSvc = new EnrollmentSvc(url);
								syncPointSvc.PreAuthenticate = false;
								syncPointSvc.Ping();
							}
							break;
                        case "SyncPointSvc.asmx":
                            {
                                SyncPointSvc syncPointSvc = new SyncPointSvc(url);
                                // Unlike the other two services, this one is called with the
                                // current Windows credentials and pre-authentication.
                                syncPointSvc.Credentials = CredentialCache.DefaultCredentials;
                                syncPointSvc.PreAuthenticate = true;
                                syncPointSvc.Ping();
                            }
                            break;
						default:
							{
								// do nothing
							}
							break;
					}
				}
				finally
				{
					// set the cursor back to normal
					Cursor.Current = Cursors.Default;
				}
			}
			if (returnCode)
			{
				Log.Trace("Ping was successful");
			}
			return returnCode;
		}


		public bool IsFromWizard
		{
			set
			{
				// In wizard mode the checkbox starts unchecked, so ValidationNeeded is true until
				// the user ticks it; outside wizard mode it is hidden and ValidationNeeded is
				// false.
				if (value)
				{
					btnValidate.Visible = false;
					cbContinue.Visible = true;
					cbContinue.Checked = false;
				}
				else
				{
					btnValidate.Visible = true;
					cbContinue.Visible = false;
					cbContinue.Checked = false;
				}			
			}
		}

		private int Port
		{
			get
			{
				int returnValue = -1;
				string port = tbPort.Text.Trim();
				if(port != null && port.Length > 0)
				{
					try
					{
						// ToUInt16 throws for non-digits or values over 65535, which the catch
						// maps to -1; "70000" gives -1, "0" passes parsing but fails the range
						// test, and "8443" stays 8443.
						returnValue = Convert.ToUInt16(port,10);
						if (returnValue < 1 || returnValue > 65535)
						{
							returnValue = -1;
						}
					}
					catch
					{
						returnValue = -1;
					}
				}
				return returnValue;
			}
			set
			{
				if (value < 1 || value > 65535 )
				{
					throw new ArgumentOutOfRangeException("Port");
				}

				tbPort.Text = Convert.ToString(value, 10);
			}
		}

		public bool ValidationNeeded
		{
			get
			{
				return cbContinue.Visible && cbContinue.Checked == false;
			}
		}

		public string WebServiceFileName
		{
			set
			{
				webServiceFileName = value;
			}
			get
			{
				return webServiceFileName;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ServiceLocation
		{
			set
			{
				try
				{
					string notSpecifiedLocaliztedString = Globals.LocalizedStrings.Load("PasswordManager_DeploymentData_KeyRecoveryServiceAndPort_Unspecified");

					// An empty value or the localized "unspecified" text resets the port and fills
					// the URL with its default only when the URL box is blank.
					if (value != null && value.Length > 0 && !value.Equals(notSpecifiedLocaliztedString))
					{
						UriBuilder uri = new UriBuilder(value);
						// Port is set before URL; an out-of-range port throws
						// ArgumentOutOfRangeException from the Port setter and leaves the URL box
						// unchanged.
						Port = uri.Port;
						URL = uri.Host + uri.Path;
					}
					else
					{
						tbPort.Text = DefaultPort;
						if (tbURL.Text.Trim().Length == 0)
						{
							tbURL.Text = DefaultUrl;
						}
					}
				}
				catch (UriFormatException)
				{
					throw new ArgumentOutOfRangeException("URL");
				}
			}
			get
			{
				string returnValue = string.Empty;
				string url = URL;
				int port = Port;
				// Returns empty when either box is invalid, so callers can treat an empty string
				// as no usable location.
				if(url != null && url.Length > 0 && port > 0)
				{
					try
					{
						UriBuilder urlBuilder = new UriBuilder("https://" + url);
						urlBuilder.Port = port;
						returnValue = urlBuilder.ToString();
					}
					catch(UriFormatException)
					{
						// return an empty string
					}
				}
				return returnValue;
			}
		}

		private string URL
		{
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("URL");
				}

				try
				{
					// Use internal UriBuilder class to parse apart URL and extract FQDN/hostname
					UriBuilder uri = new UriBuilder(value);
					tbURL.Text = uri.Host + uri.Path;
				}
				catch (UriFormatException)
				{
					throw new ArgumentOutOfRangeException("URL");
				}
			}
			get
			{
				string returnString = string.Empty;
				string uriText = tbURL.Text.Trim();
				if( uriText != null && uriText.Length > 0 )
				{
					// To simplify UI, we'll assume URL begins with HTTPS for UriBuilder() class constructor
					if (!uriText.EndsWith("/"))
					{
						uriText = uriText + "/";
					}

					try
					{
						// Use internal UriBuilder class to extract FQDN/hostname
						UriBuilder uriBuilder = new UriBuilder("https://" + uriText);
						returnString = uriBuilder.Host + uriBuilder.Path;
					}
					catch(UriFormatException)
					{
						// return an empty string
					}
				}

				return returnString;
			}
		}

		/// <summary>
		/// Entering the box reselects the host part of an untouched default so it can be typed over
		/// directly.
		/// </summary>
		private void tbURL_Enter(object sender, System.EventArgs e)
		{
			SetFocus();
		}
	}
}
