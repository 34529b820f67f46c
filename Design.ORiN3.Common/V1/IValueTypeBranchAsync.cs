/*
 * Lets asynchronous code act on an ORiN3 value type: each case returns a Task for its work and
 * receives a CancellationToken for stopping it. The cases match those of IValueTypeBranch one for
 * one and in the same order, with Async added to each name, so the same branching can be written
 * either way.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Common.V1
{
    /// <summary>
    /// Asynchronous form of <see cref="IValueTypeBranch"/>: TypeSwitcher.ExecuteAsync returns the task of
    /// the one case that matches the type.
    /// </summary>
    public interface IValueTypeBranchAsync
    {
        /// <summary>
        /// As in the synchronous interface, each of the twelve scalar types has four cases: scalar,
        /// array, nullable and array of nullables, starting here with Bool.
        /// </summary>
        Task CaseOfBoolAsync(CancellationToken token);
        Task CaseOfBoolArrayAsync(CancellationToken token);
        Task CaseOfNullableBoolAsync(CancellationToken token);
        Task CaseOfNullableBoolArrayAsync(CancellationToken token);
        /// <summary>
        /// Unsigned types come before signed ones: UInt8 through UInt64, then Int8 through Int64.
        /// </summary>
        Task CaseOfUInt8Async(CancellationToken token);
        Task CaseOfUInt8ArrayAsync(CancellationToken token);
        Task CaseOfNullableUInt8Async(CancellationToken token);
        Task CaseOfNullableUInt8ArrayAsync(CancellationToken token);
        Task CaseOfUInt16Async(CancellationToken token);
        Task CaseOfUInt16ArrayAsync(CancellationToken token);
        Task CaseOfNullableUInt16Async(CancellationToken token);
        Task CaseOfNullableUInt16ArrayAsync(CancellationToken token);
        Task CaseOfUInt32Async(CancellationToken token);
        Task CaseOfUInt32ArrayAsync(CancellationToken token);
        Task CaseOfNullableUInt32Async(CancellationToken token);
        Task CaseOfNullableUInt32ArrayAsync(CancellationToken token);
        Task CaseOfUInt64Async(CancellationToken token);
        Task CaseOfUInt64ArrayAsync(CancellationToken token);
        Task CaseOfNullableUInt64Async(CancellationToken token);
        Task CaseOfNullableUInt64ArrayAsync(CancellationToken token);
        Task CaseOfInt8Async(CancellationToken token);
        Task CaseOfInt8ArrayAsync(CancellationToken token);
        Task CaseOfNullableInt8Async(CancellationToken token);
        Task CaseOfNullableInt8ArrayAsync(CancellationToken token);
        Task CaseOfInt16Async(CancellationToken token);
        Task CaseOfInt16ArrayAsync(CancellationToken token);
        Task CaseOfNullableInt16Async(CancellationToken token);
        Task CaseOfNullableInt16ArrayAsync(CancellationToken token);
        Task CaseOfInt32Async(CancellationToken token);
        Task CaseOfInt32ArrayAsync(CancellationToken token);
        Task CaseOfNullableInt32Async(CancellationToken token);
        Task CaseOfNullableInt32ArrayAsync(CancellationToken token);
        Task CaseOfInt64Async(CancellationToken token);
        Task CaseOfInt64ArrayAsync(CancellationToken token);
        Task CaseOfNullableInt64Async(CancellationToken token);
        Task CaseOfNullableInt64ArrayAsync(CancellationToken token);
        /// <summary>
        /// Float and Double keep the same four-case pattern as the integer types.
        /// </summary>
        Task CaseOfFloatAsync(CancellationToken token);
        Task CaseOfFloatArrayAsync(CancellationToken token);
        Task CaseOfNullableFloatAsync(CancellationToken token);
        Task CaseOfNullableFloatArrayAsync(CancellationToken token);
        Task CaseOfDoubleAsync(CancellationToken token);
        Task CaseOfDoubleArrayAsync(CancellationToken token);
        Task CaseOfNullableDoubleAsync(CancellationToken token);
        Task CaseOfNullableDoubleArrayAsync(CancellationToken token);
        Task CaseOfDateTimeAsync(CancellationToken token);
        Task CaseOfDateTimeArrayAsync(CancellationToken token);
        Task CaseOfNullableDateTimeAsync(CancellationToken token);
        Task CaseOfNullableDateTimeArrayAsync(CancellationToken token);
        /// <summary>
        /// String has only a scalar and an array case, with no nullable forms.
        /// </summary>
        Task CaseOfStringAsync(CancellationToken token);
        Task CaseOfStringArrayAsync(CancellationToken token);
        /// <summary>
        /// The case for the object type, outside the scalar and array families above.
        /// </summary>
        Task CaseOfObjectAsync(CancellationToken token);
        /// <summary>
        /// Takes the types the switcher cannot map, as CaseOfError does in IValueTypeBranch; its
        /// task is then the one ExecuteAsync returns.
        /// </summary>
        Task CaseOfErrorAsync(CancellationToken token);
    }
}
