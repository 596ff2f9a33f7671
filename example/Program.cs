// A back-end service in short: it sends each command-line argument as a GreetCommand and consumes it.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Profile.Core.Domain.Commands;
using Profile.Core.Messaging;
using Profile.Core.Messaging.Abstractions;
using Profile.Core.Messaging.Example;

// The content root is the executable's folder, so configuration files beside the binary are found
// whatever the working directory.
var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { ContentRootPath = AppContext.BaseDirectory });
// Get returns null when the Messaging section is absent, and the null-forgiving operator lets that
// null through to the next use.
var section = builder.Configuration.GetSection("Messaging").Get<MessagingConfigurationSection>()!;
builder.Services.AddMessaging(b =>
{
    b.Configuration = section.Apply(false);
    b.AsConsumer();
});
// Scoped lifetime: one GreetService per dependency injection scope.
builder.Services.AddScoped<IService<GreetCommand>, GreetService>();

using var host = builder.Build();
// The host is started before sending, so the bus is running when the commands go out.
await host.StartAsync();
// The scope is disposed once every argument has been sent.
using (var scope = host.Services.CreateScope())
{
    var sender = scope.ServiceProvider.GetRequiredService<IMessageSender>();
    // Commands are sent one at a time, in argument order, and with no arguments nothing is sent.
    foreach (var name in args)
        await sender.SendCommandAsync(new GreetCommand { Name = name }, "greet-command");
}
// Keeps the process running until shutdown is signalled, so the consumer can handle the sent
// commands.
await host.WaitForShutdownAsync();
