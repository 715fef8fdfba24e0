using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FactoryLib
{
    /// <summary>
    /// Maps each view model to its page. CreatePage builds the page, binds a new view model to it
    /// and gives the view model the page's navigation.
    /// </summary>
    public static class ViewFactory
    {
        static readonly Dictionary<Type, Type> pages = new Dictionary<Type, Type>();

        public static void Register<TView, TViewModel>() where TView : Page
        {
            pages[typeof(TViewModel)] = typeof(TView);
        }

        public static Page CreatePage<TViewModel>() where TViewModel : Cydanor.ViewModelBase, new()
        {
            var page = (Page)Activator.CreateInstance(pages[typeof(TViewModel)]);
            page.BindingContext = new TViewModel { Navigation = new PageNavigation(page) };
            return page;
        }
    }

    /// <summary>
    /// A page's navigation as the view models use it: nothing waits for the move.
    /// </summary>
    public class PageNavigation
    {
        readonly Page page;

        public PageNavigation(Page page)
        {
            this.page = page;
        }

        public void Push(Page target)
        {
            page.Navigation.PushAsync(target);
        }

        public void PushModal(Page target)
        {
            page.Navigation.PushModalAsync(target);
        }

        /// <summary>A modal page on top (the video player) is closed first.</summary>
        public void Pop()
        {
            if (page.Navigation.ModalStack.Count > 0)
                page.Navigation.PopModalAsync();
            else
                page.Navigation.PopAsync();
        }

        public void PopToRoot()
        {
            if (page.Navigation.ModalStack.Count > 0)
                page.Navigation.PopModalAsync();
            page.Navigation.PopToRootAsync();
        }
    }
}
