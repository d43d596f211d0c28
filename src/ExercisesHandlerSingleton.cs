/*
 * Holds one ExercisesHandler, created on first Instance access; Lazy makes that creation
 * thread-safe.
 */
using System;

public sealed class ExercisesHandlerSingleton
{
    private static readonly Lazy<ExercisesHandler>
        lazy =
        new Lazy<ExercisesHandler>
        (() => new ExercisesHandler());

    public static ExercisesHandler Instance => lazy.Value;

    private ExercisesHandlerSingleton()
    {
    }
}
