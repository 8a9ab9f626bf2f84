/*
 * Builds a multi-page printable document from a WPF element. It adds a cover page with a resource
 * image first. Each following page shows one vertical slice of the element through a VisualBrush.
 * Page size comes from the print dialog's printable area, and slice size comes from the print
 * queue's imageable area divided by Scale. ShowPrintPreview can then display the result in a modal
 * viewer window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;

namespace Main.Commissioning.ES
{
    public static class PrintHelper
    {
        /// <summary>
        /// LengthOfDocument is the element's height in its own units; Scale maps those units onto
        /// the page, so 2 draws content at double size.
        /// </summary>
        public static FixedDocument GetFixedDocument(FrameworkElement toPrint, PrintDialog printDialog, Double Scale, Double LengthOfDocument)
        {
            // The imageable area's origin gives the unprintable margins that later offset the
            // canvas, and its extent gives the drawable size.
            var imageableArea = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket).PageImageableArea;
            var printableSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
            var contentSize = new Size(imageableArea.ExtentWidth, imageableArea.ExtentHeight);
            FixedDocument fixedDoc = new FixedDocument();
            fixedDoc.PrintTicket = printDialog.PrintTicket;

            // The cover is added before the loop, so content pages start at page two.
            fixedDoc.Pages.Add(GetFrontpage(printDialog.PrintTicket, printableSize));

            // Each step advances by one page of content in element units; with a positive Scale, a
            // height of 1000, Scale 2 and LengthOfDocument 1200, offsets 0, 500 and 1000 give
            // three pages, and Math.Max keeps at least one page when LengthOfDocument is 0.
            for (double Offset = 0; Offset < Math.Max(LengthOfDocument, contentSize.Height / Scale); Offset += contentSize.Height / Scale)
            {
                double xOffset = imageableArea.OriginWidth;
                double yOffset = imageableArea.OriginHeight;

                VisualBrush vb = new VisualBrush(toPrint);
                vb.AlignmentX = AlignmentX.Center;
                vb.AlignmentY = AlignmentY.Center;
                vb.ViewboxUnits = BrushMappingMode.Absolute;
                vb.TileMode = TileMode.None;
                // The viewbox also covers both margins, so consecutive slices overlap by 2 *
                // yOffset / Scale; with yOffset 48 and Scale 2 that is 48 element units.
                vb.Viewbox = new Rect(0, Offset, (contentSize.Width + xOffset * 2) / Scale, (contentSize.Height + yOffset * 2) / Scale);

                Canvas canvas = new Canvas()
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Width = contentSize.Width,
                    Height = contentSize.Height,
                    Background = vb,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(xOffset, yOffset, xOffset, yOffset)
                };

                FixedPage page = new FixedPage();
                page.Width = printableSize.Width;
                page.Height = printableSize.Height;
                page.PrintTicket = printDialog.PrintTicket;

                // PageContent takes its page through IAddChild rather than a settable child
                // property.
                PageContent pageContent = new PageContent();
                ((IAddChild)pageContent).AddChild(page);
                fixedDoc.Pages.Add(pageContent);

                page.Children.Add(canvas);
            }

            return fixedDoc;
        }

        /// <summary>
        /// Cover page sized to the printable area, holding one image that fills the page while
        /// keeping its aspect ratio.
        /// </summary>
        private static PageContent GetFrontpage(object PrintTicket, Size size)
        {
            FixedPage frontpage = new FixedPage();

            frontpage.HorizontalAlignment = HorizontalAlignment.Stretch;
            frontpage.VerticalAlignment = VerticalAlignment.Stretch;
            frontpage.PrintTicket = PrintTicket;
            frontpage.Width = size.Width;
            frontpage.Height = size.Height;

            Image Cover = new Image();
            Cover.Stretch = Stretch.UniformToFill;

            Cover.MinHeight = 100;
            Cover.MinWidth = 100;

            // create a bitmapImage populated with the image located in
            // our project's "Resources" directory.
            BitmapImage logo = new BitmapImage();
            // BitmapImage properties can only be set between BeginInit and EndInit, so UriSource
            // must be assigned inside this bracket.
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/MAIN;Component/Resources/ECO_Cover.jpg");
            logo.EndInit();
            Cover.Source = logo;

            frontpage.Children.Add(Cover);

            PageContent pageContent = new PageContent();
            ((IAddChild)pageContent).AddChild(frontpage);

            return pageContent;
        }

        /// <summary>
        /// Blocks the caller until the preview window is closed.
        /// </summary>
        public static void ShowPrintPreview(FixedDocument fixedDoc)
        {
            // create a temporary window
            Window window = new Window();
            // the DocumentViewer is used to display flow and fixed documents
            DocumentViewer docViewer = new DocumentViewer();
            // our document will be a FixedDocument
            docViewer.Document = fixedDoc;
            // we need to show page borders
            docViewer.ShowPageBorders = true;
            // add the document viewer to the window
            window.Content = docViewer;
            // show the modal window
            window.ShowDialog();
        }
    }
}
