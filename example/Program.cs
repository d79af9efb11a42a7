// Starts the game in its Menu scene and passes on the user's commands from standard input, one a line
// (the README lists them).
Game game = new Game();
string line;
while ((line = System.Console.ReadLine()) != null) game.Run(line);
