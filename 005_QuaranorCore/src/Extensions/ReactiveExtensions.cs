using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using Splat;

namespace Quaranor.Core.Extensions.ReactiveExtensions
{
    public static class ReactiveExtension
    {
        /// <summary>Connects the published sequence at once and for good, and returns it.</summary>
        public static IObservable<T> PermaRef<T>(this IConnectableObservable<T> source)
        {
            source.Connect();
            return source;
        }

        /// <summary>
        /// Handles the interaction; when no handler is registered this is logged and the default
        /// output is emitted, so the caller's pipeline goes on.
        /// </summary>
        public static IObservable<TOutput> HandleSafely<TInput, TOutput>(this Interaction<TInput, TOutput> interaction, TInput input, IEnableLogger logger)
        {
            return interaction.Handle(input)
                .Catch((UnhandledInteractionException<TInput, TOutput> e) =>
                {
                    logger.Log().Warn(e, "No handler for the interaction");
                    return Observable.Return(default(TOutput));
                });
        }
    }
}
