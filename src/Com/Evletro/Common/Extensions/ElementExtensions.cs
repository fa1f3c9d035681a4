using Xamarin.Forms;

namespace Com.Evletro.Common.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>Names the element for UI automation and accessibility tools.</summary>
        public static void SetAutomationProperties(this Element element, string automationId)
        {
            element.AutomationId = automationId;
        }
    }
}
