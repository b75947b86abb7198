/*
 * Key-value store of extra properties attached to model items.
 */
namespace VELMELIN.DPM.Model.Interfaces;

public interface IExternalPropertiesProvider
{
	object GetExternalProperty(string key);
	void SetExternalProperty(string key, object value);
	bool ContainsProperty(string key);
}
