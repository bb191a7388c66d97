using System;
using System.ComponentModel;
using Obrotro.Diagnostics;
using Obrotro.PasswordManager.UI.Helpers;
using Obrotro.PasswordManager.UI;

namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// Traces specific to the console extension.
    /// </summary>
    [Obrotro.Diagnostics.TracingModule("Obrotro Password Manager Console", "5569B87B-C2AA-4ecd-85D1-2270CA7ADE01")]
    [System.ComponentModel.RunInstaller(true)]
    public class CMIExtensionTraceModule : TraceModule
    {
    }
}
