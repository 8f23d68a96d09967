/*
 * Immutable entry holding a time, a source and a message, compared by value.
 */
namespace RalnoBex.ViewModels;

public record StatusRecord(DateTime Time, string Source, string Message);
