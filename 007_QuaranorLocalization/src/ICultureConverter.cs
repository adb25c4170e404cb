/*
 * Contract for reading the device's culture and applying a culture as the locale.
 */
using System.Globalization;

namespace Quaranor.Localization
{
	public interface ICultureConverter
	{
		CultureInfo GetCurrentCultureInfo();
		void SetLocale(CultureInfo ci);
	}
}
