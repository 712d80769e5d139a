// The start of the colouring book on this machine: builds the scene, then reads commands, one a line,
// from standard input until its end or Application.Quit. The data folder is the first argument.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "coloring-book");
        Book book = Book.Start(dataPath);
        Console.Write(book.Status());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(book.Execute(line));
        }
    }
}
