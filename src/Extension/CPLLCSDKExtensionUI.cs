/*
 * Base of the UI helpers that an extension builds: each keeps its owner and the console and
 * exception callbacks the owner hands it.
 */
using System;

namespace SOLNOTEC.SDK.Extension
{
    public abstract class CPLLCSDKExtensionUI : IDisposable
    {
        protected readonly CPLLCSDKExtension owner;
        public Action<string> onConsole;
        public Action<string, Exception> onException;

        protected CPLLCSDKExtensionUI(CPLLCSDKExtension owner)
        {
            this.owner = owner;
        }

        public virtual void Dispose()
        {
        }
    }
}
