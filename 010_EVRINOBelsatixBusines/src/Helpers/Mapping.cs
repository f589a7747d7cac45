/*
 * Builds a single AutoMapper IMapper the first time Mapper is read, using MappingProfile and
 * mapping properties whose getter is public or internal. Lazy's default thread-safety mode ensures
 * the configuration is built only once, even across threads.
 */
using AutoMapper;
using System;
using Microsoft.Extensions.Logging;

namespace EVRINO.Belsatix.Busines.Helpers;

/// <summary>
/// Helper для маппинга
/// </summary>
public static class Mapping
{
    public static ILoggerFactory Factory { get; set; } = new LoggerFactory();


    private static readonly Lazy<IMapper> Lazy = new Lazy<IMapper>(() =>
    {
        var configuration = new MapperConfiguration(cfg =>
        {
            // Разрешить маппинг публичных и внутренних свойств
            cfg.ShouldMapProperty = p => p.GetMethod?.IsPublic == true || p.GetMethod?.IsAssembly == true;
            cfg.AddProfile<MappingProfile>();
        });
        return configuration.CreateMapper();
    });


    public static IMapper Mapper => Lazy.Value;
}
