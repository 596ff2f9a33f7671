/*
 * Runs the caller's configure callback on a new builder to build the messaging configuration,
 * registers that configuration and the sender in DI, and sets up MassTransit over RabbitMQ.
 * Consumer support is added only when the builder carries a consumer assembly.
 */
using MassTransit;
using MassTransit.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Profile.Core.Messaging.Abstractions;

namespace Profile.Core.Messaging;

/// <summary>
/// Extension to register services.
/// </summary>
public static class ServiceExtension
{
    /// <summary>
    /// The extension registers the services in the service collection.
    /// Use <i>AddMessaging</i> method to register the <see cref="IMessageSender"/> service,
    /// and register RabbitMQ configuration.
    /// </summary>
    /// <param name="services">Service collection instance.</param>
    /// <param name="configure">Configuration builder.</param>
    public static IServiceCollection AddMessaging(this IServiceCollection services,
        Action<MessagingConfigurationBuilder> configure)
    {
        var configBuilder = new MessagingConfigurationBuilder();
        configure.Invoke(configBuilder);
        services.AddSingleton(configBuilder.Configuration);
        var configuration = configBuilder.Configuration;
        if (configBuilder.ConsumerAssembly != null)
            services.AddSingleton<IGenericMessageHandler, GenericMessageHandler>();
        services.AddSingleton(configuration);
        services.AddScoped<IMessageSender, MessageSender>();

        services.AddMassTransit(mt =>
        {
            // Endpoint names become kebab-case, so a consumer class named SubmitOrderConsumer gets
            // a queue named submit-order.
            mt.SetKebabCaseEndpointNameFormatter();
            mt.SetInMemorySagaRepositoryProvider();
            // The RabbitMQ callback runs later, when the bus is built, so consumers added below
            // are already registered when ConfigureEndpoints creates their receive endpoints.
            mt.UsingRabbitMq((context, cfg) =>
            {
                cfg.Host(configuration.Uri);
                cfg.ConfigureEndpoints(context);
            });
            if (configBuilder.ConsumerAssembly != null)
                mt.AddConsumers(configBuilder.ConsumerAssembly);
        });
        return services;
    }
}
