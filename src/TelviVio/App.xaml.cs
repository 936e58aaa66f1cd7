namespace TelviVio
{
    public partial class App
    {
    }
}
