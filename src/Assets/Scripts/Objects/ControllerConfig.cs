/*
 * Declares Controls.ControllerConfig, a class with no fields or methods.
 */
using System.Xml.Serialization;
using Rewired;
using Rewired.Data.Mapping;

namespace Controls
{
	public class ControllerConfig
	{
	}
}
