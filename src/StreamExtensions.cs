/*
 * Copies the rest of one stream into another in 16 KB chunks until Read returns zero.
 */
using System.IO;

public static class StreamExtensions
{
    public static void CopyTo(this Stream input, Stream output)
    {
        var buffer = new byte[16384];
        int bytesRead;
        while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0) 
        {
            output.Write(buffer, 0, bytesRead);
        }
    }
}
