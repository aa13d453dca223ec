namespace UserInterface
{
    public class GeneralForm
    {
        //11 英文, 12 簡體中文
        public static int LanguageInd = 11;
    }
}
