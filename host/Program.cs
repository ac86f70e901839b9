// The start: dotnet run --project host -- [--data DIR] [--screen WxH] [--seed N] [--lang LANGUAGE] [SCRIPT]
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host {

public static class Program {
	public static int Main(string[] args) {
		string data = "savedata", lang = "English", script = null;
		int width = 720, height = 1280, seed = 1;
		// Arguments are read left to right, and each option takes the argument after it. Any other
		// word becomes the script, so the last bare word wins. For example, "--screen 1080x1920"
		// splits on 'x' into width 1080 and height 1920.
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--data": data = args[++i]; break;
				case "--screen": string[] wh = args[++i].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); break;
				case "--seed": seed = int.Parse(args[++i]); break;
				case "--lang": lang = args[++i]; break;
				default: script = args[i]; break;
			}
		}
		// Each engine log line starts with the real time elapsed, padded to seven characters, as
		// "[   3.50] ".
		Engine.Output = line => Console.WriteLine("[" + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "] " + line);
		Session session = new Session(data, width, height, seed, lang);
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		// Reading stops at end of input or when Run returns false for "quit". Without a script,
		// lines come from the console.
		while ((line = input.ReadLine()) != null && session.Run(line)) { }
		return 0;
	}
}
}
