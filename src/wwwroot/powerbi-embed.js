// Embeds a Power BI report: an iframe showing the embed URL inside the given element.
export function embedReport(element, reportId, embedUrl, token, datasetId) {
    if (!element || !embedUrl) return;
    const current = element.querySelector('iframe.powerbi-frame');
    if (current && current.getAttribute('src') === embedUrl) return;
    const frame = document.createElement('iframe');
    frame.className = 'powerbi-frame';
    frame.src = embedUrl;
    frame.title = 'Power BI report ' + reportId;
    frame.dataset.reportId = reportId;
    if (datasetId) frame.dataset.datasetId = datasetId;
    frame.style.cssText = 'width:100%;height:100%;border:0';
    element.replaceChildren(frame);
}
