using Xunit;
namespace Tests { public class ScratchH5 { [Fact] public void Dump() { Play.Start(); System.IO.File.WriteAllText("/tmp/h5/scratch.txt", Play.Log); } } }
