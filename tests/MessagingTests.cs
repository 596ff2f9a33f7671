/*
 * Integration tests that start the messaging bus against a RabbitMQ broker on localhost and check
 * a failed login, delivery to named queues, the handoff from consumer to service, and
 * configuration from a section. Each test builds its own provider through StartBus, and
 * DisposeAsync stops the bus and disposes that provider afterwards. PingService always returns a
 * failed result, and PingCommandConsumer passes any exception from the handler to a shared
 * TaskCompletionSource that a test can await. ReceiveAll drains and deletes a queue with the plain
 * RabbitMQ client, so sent messages can be read back without a consumer.
 */
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Profile.Core.Domain.Commands;
using Profile.Core.Domain.Exceptions;
using Profile.Core.Messaging;
using Profile.Core.Messaging.Abstractions;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using Xunit;

namespace Profile.Core.Messaging.Tests;

public class PingCommand : ICommandModel
{
    public string Text { get; set; } = string.Empty;
}

public class PingCommandConsumer(IGenericMessageHandler handler, TaskCompletionSource<Exception> failed) : IConsumer<PingCommand>
{
    public static readonly ActivitySource Source = new("Ping");

    public async Task Consume(ConsumeContext<PingCommand> context)
    {
        try
        {
            await handler.Invoke(Source, context);
        }
        catch (Exception e)
        {
            // TrySetResult keeps only the first exception, and later ones are ignored without
            // throwing.
            failed.TrySetResult(e);
            // Rethrows so the bus still sees the consume as failed.
            throw;
        }
    }
}

public class PingService : IService<PingCommand>
{
    /// <summary>
    /// Success keeps its default of false, so every ping fails with the errors "bad" and the ping's
    /// text.
    /// </summary>
    public Task<ICommandResult> Invoke(PingCommand model) =>
        Task.FromResult<ICommandResult>(new CommandResult { Errors = ["bad", model.Text] });
}

// One class, so that the tests that start a bus run one after another.
public class MessagingTests : IAsyncLifetime
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Shared with the consumer through the singleton registration in StartBus.
    /// </summary>
    private readonly TaskCompletionSource<Exception> _failed = new();
    private ServiceProvider? _provider;

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        // A test that never called StartBus has no provider to stop.
        if (_provider is null) return;
        await _provider.GetRequiredService<IBusControl>().StopAsync();
        await _provider.DisposeAsync();
    }

    private async Task<IMessageSender> StartBus(Action<MessagingConfigurationBuilder> configure)
    {
        var services = new ServiceCollection().AddMessaging(configure);
        services.AddSingleton(_failed);
        services.AddScoped<IService<PingCommand>, PingService>();
        _provider = services.BuildServiceProvider();
        // Bounds the bus start to 30 seconds, so an unreachable broker fails the test instead of
        // hanging it.
        using var cancel = new CancellationTokenSource(Timeout);
        await _provider.GetRequiredService<IBusControl>().StartAsync(cancel.Token);
        return _provider.CreateScope().ServiceProvider.GetRequiredService<IMessageSender>();
    }

    private static async Task<string> ReceiveAll(string queue)
    {
        await using var connection = await new ConnectionFactory { HostName = "localhost" }.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        var bodies = new StringBuilder();
        // With autoAck true, each get removes its message. A null result ends the loop once the
        // queue is empty.
        while (await channel.BasicGetAsync(queue, true) is { } message)
            bodies.Append(Encoding.UTF8.GetString(message.Body.Span));
        // Each Guid-named queue is deleted so it does not stay on the broker.
        await channel.QueueDeleteAsync(queue);
        return bodies.ToString();
    }

    [Fact]
    public async Task WrongPasswordFailsBusStart()
    {
        // The test expects the wrapped error to have AuthenticationFailureException as its
        // innermost exception.
        var error = await Assert.ThrowsAsync<RabbitMqConnectionException>(() =>
            StartBus(b => b.WithCredentials("localhost", "guest", "wrong").WithSendQueue("unused")));
        Assert.IsType<AuthenticationFailureException>(error.GetBaseException());
    }

    [Fact]
    public async Task SendersDeliverToNamedQueue()
    {
        var queue = "send-" + Guid.NewGuid();
        var sender = await StartBus(b => b.WithCredentials("localhost", "guest", "guest").WithSendQueue(queue));

        await sender.SendAsync(new PingCommand { Text = "first" }, queue);
        // The test expects Success to be true even though no consumer is configured here.
        var result = await sender.SendCommandAsync(new PingCommand { Text = "second" }, queue);

        Assert.True(result.Success);
        var received = await ReceiveAll(queue);
        Assert.Contains("first", received);
        Assert.Contains("second", received);
        // A queue never added with WithSendQueue is expected to throw a MessagingException that
        // names it.
        var error = await Assert.ThrowsAsync<MessagingException>(() => sender.SendAsync(new PingCommand(), "unknown"));
        Assert.Contains("unknown", error.Message);
    }

    [Fact]
    public async Task ConsumerHandsCommandToService()
    {
        var stopped = new List<Activity>();
        // Samples all data from the Ping source only, so its activities are created and each
        // stopped one is recorded.
        using var listener = new ActivityListener
        {
            ShouldListenTo = s => s.Name == "Ping",
            Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllData,
            ActivityStopped = stopped.Add,
        };
        ActivitySource.AddActivityListener(listener);
        var sender = await StartBus(b => b.WithCredentials("localhost", "guest", "guest")
            .WithSendQueue("ping-command").AsConsumer());

        // The returned result is not checked. The failure is observed on the consumer side through
        // _failed.
        await sender.SendCommandAsync(new PingCommand { Text = "fail" }, "ping-command");

        var error = await _failed.Task.WaitAsync(Timeout);
        Assert.IsType<ServerHandlerException>(error);
        // Expected text is the title "Consumer Error" followed by the errors joined with "; ", the
        // format ToErrorMessage produces.
        Assert.Equal("Consumer Error: bad; fail", error.Message);
        // Exactly one Ping activity is expected, stopped with Error status and with the joined
        // errors as its Error tag.
        var activity = Assert.Single(stopped);
        Assert.Equal(ActivityStatusCode.Error, activity.Status);
        Assert.Equal("bad; fail", activity.GetTagItem("Error"));
    }

    [Fact]
    public async Task AppliedSectionDeciphersPasswordAndDelivers()
    {
        using var aes = Aes.Create();
        // A fresh random key on each run, stored where AesDecipher reads it.
        Environment.SetEnvironmentVariable("PROFILE_AES_KEY", Convert.ToBase64String(aes.Key));
        var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes("guest"), aes.IV);
        var queue = "section-" + Guid.NewGuid();
        var section = new MessagingConfigurationSection
        {
            HostName = "localhost", UserName = "guest",
            Password = Convert.ToBase64String([.. aes.IV, .. cipher]), Queues = [queue],
        };

        // A section whose Queues is null is expected to give no send queues.
        Assert.Empty(new MessagingConfigurationSection { HostName = "localhost" }.Apply(false).SendQueues);
        var sender = await StartBus(b => b.Configuration = section.Apply(true));
        await sender.SendAsync(new PingCommand { Text = "applied" }, queue);

        // After Apply(true), the section itself is expected to hold the deciphered password.
        Assert.Equal("guest", section.Password);
        Assert.Contains("applied", await ReceiveAll(queue));
    }
}
