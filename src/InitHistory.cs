/*
 * Init and DeInit are empty, so the constructor's call to Init and the finalizer's call to DeInit
 * do nothing.
 */
using SdlDotNet.Core;

namespace sopcs
{
    class InitHistory
    {
        #region Constructors

        public InitHistory()
        {
            this.Init();
        }
        ~InitHistory()
        {
            DeInit();
        }
        #endregion
        #region Methods
        public void Init()
        {
        }
        public void DeInit()
        {
        }
        #endregion
    }
}
