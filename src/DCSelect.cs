public class DCSelect : DCTab
{
    // anim: whether the mark moves over; there is no animation to play here.
    public void Select(int num, bool anim)
    {
        TabSelect(num);
    }
}
