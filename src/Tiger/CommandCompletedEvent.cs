namespace Tiger
{
    //event handler delegate
    public  delegate void CommandCompletedHandler(object sender, CommandCompletedArgs args);
}
