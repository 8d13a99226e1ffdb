/*
 * Declares a lifecycle pair: OnInitialize receives the application, OnUnInitialize takes nothing.
 */
namespace MibeTo.Mobile.Application
{
    internal interface IRootKit
    {
        void OnInitialize(IApplication application);
        void OnUnInitialize();
    }
}
