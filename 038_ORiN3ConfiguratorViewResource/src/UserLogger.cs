/*
 * Process-wide holder for one logger. It returns a no-op logger until Set replaces it.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace ORiN3.Configurator.ViewResource;

public static class UserLogger
{
	private static ILogger _logger = NullLogger.Instance;

	public static void Set(ILogger logger)
	{
		_logger = logger;
	}

	public static ILogger Get()
	{
		return _logger;
	}
}
