// The Unity player's part: loads the boot scene, goes to stage 2, plays MOVES and prints the state.
// Usage: dotnet run --project example -- MOVES   (L R U D walk, l r u d act, P pause, W wait 1 s)
World.Start();
System.Console.WriteLine(World.Status());
World.Play(args.Length > 0 ? args[0] : "", System.Console.WriteLine);
