/*
 * Frames a payload by copying header, payload and terminator into one new array. Header 02,
 * payload 41 42 and terminator 03 give 02 41 42 03. The payload is copied unchanged, and an empty
 * header or payload simply adds no bytes.
 */
using System;

namespace Galvolix.CommonUtilities.Communications
{
    internal class FramedDataBuilder : IFramedDataBuilder
    {
        private readonly ReadOnlyMemory<byte> _header;
        private readonly ReadOnlyMemory<byte> _terminator;

        public FramedDataBuilder(DelimiterOptions options)
        {
            _header = options.Header;
            _terminator = options.Terminator;
        }

        public ReadOnlyMemory<byte> Build(ReadOnlyMemory<byte> source)
        {
            byte[] bytes = new byte[_header.Length + source.Length + _terminator.Length];
            _header.Span.CopyTo(bytes.AsSpan(0, _header.Length));
            source.Span.CopyTo(bytes.AsSpan(_header.Length, source.Length));
            _terminator.Span.CopyTo(bytes.AsSpan(_header.Length + source.Length, _terminator.Length));

            return bytes;
        }
    }
}
