using ZenleRex.Graphics;

namespace ZenleRex.Forms
{
    // This interface defines the INTERFACE that the TabControlInterface expects from its 
    // TabPageCol member.
    public interface TabPageColInterface
    {
        TabPageInterface CreatePage(string name, TaxFormPage tfp);
        /// <summary>
        /// Builds one page from several tax-form pages, where the overload above takes a single
        /// one.
        /// </summary>
        TabPageInterface CreatePage(string name, TaxFormPage[] tps);
        TabPageInterface Add(TabPageInterface value);
        TabPageInterface Get(string name);
        TabPageInterface Get(int indx);
        /// <summary>
        /// True switches every page to French, false to English.
        /// </summary>
        void UpdateLanguage(bool isFrensh);
        void Remove(TabPageInterface value);
        /// <summary>
        /// Returns false when no page has that name, unlike the overload above, which reports
        /// nothing.
        /// </summary>
        bool Remove(string name);
        int Count { get; }
    }

}
